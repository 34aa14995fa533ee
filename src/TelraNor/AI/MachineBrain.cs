/*
 * Stores an AI brain as an asset: three transition arrays exposed read-only, plus MachineNeuron
 * entries that pair a chosen State subclass with its own transitions. It holds no evaluation
 * logic; the inspector headers label core transitions as always checked and global ones as checked
 * only while AI is enabled.
 */
using TelraNor.Inspector;
using UnityEngine;
using System;

namespace TelraNor.AI
{
    [CreateAssetMenu(menuName = "Actor/AI/Brain", fileName = "Brain")]
    public class MachineBrain : ScriptableObject
    {
        [ComplexHeader("Always Check", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Blue)]
        [SerializeField] BrainTransition[] _coreTransitions;
        [ComplexHeader("Only Check If AI Was Enable", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Blue)]
        [SerializeField] BrainTransition[] _globalTransitions;
        [SerializeField] MachineNeuron[] _localTransitions;

        public BrainTransition[] CoreTransitions { get { return _coreTransitions; } }
        public BrainTransition[] GlobalTransitions { get { return _globalTransitions; } }
        public MachineNeuron[] LocalTransitions { get { return _localTransitions; } }
    }

    [Serializable]
    public class MachineNeuron
    {
        /// <summary>
        /// ClassExtends limits the inspector choice to subclasses of TelraNor.StateMachine.State,
        /// and StateType returns that selected Type.
        /// </summary>
        [SerializeField, TypeReferences.ClassExtends(typeof(TelraNor.StateMachine.State)), Background(ColorEnum.Red)] 
        TypeReferences.ClassTypeReference   _state;
        [SerializeField, Background(ColorEnum.Red)]
        BrainTransition[] _transitions;

        public Type StateType { get { return _state.Type; } }
        public BrainTransition[] Transitions { get { return _transitions; } }

    }
}
