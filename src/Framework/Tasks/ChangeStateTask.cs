/*
 * Forces a state machine into a state type picked in the inspector, and completes at once.
 */
using System;
using TelraNor.TaskManagement;
using TelraNor.StateMachine;
using UnityEngine;
using TypeReferences;

namespace Framework.Tasks
{
    public class ChangeStateTask : Task
    {
        [SerializeField] private MachineBehaviour _machine;
        [SerializeField, ClassExtends(typeof(State))] private ClassTypeReference _stateType;

        public override void Begin()
        {
            base.Begin();
            // AI is off only during the ChangeState call. Afterwards it is restored to its earlier
            // value, not forced on.
            bool lastAIVal = _machine.EnableAI;
            _machine.EnableAI = false;
            _machine.ChangeState(_stateType.Type);
            _machine.EnableAI = lastAIVal;
            IsCompleted = true;
        }
    }
}
