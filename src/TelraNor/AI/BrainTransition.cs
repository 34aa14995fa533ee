/*
 * One rule of a MachineBrain: the machine asks the decision, then moves to the true state when it
 * answers yes or to the false state when it answers no. A side left empty means "no move", and
 * the machine goes on to its next rule.
 */
using System;
using TypeReferences;
using UnityEngine;

namespace TelraNor.AI
{
    [Serializable]
    public class BrainTransition
    {
        [SerializeField] BrainDecision _decision;
        [SerializeField, ClassExtends(typeof(TelraNor.StateMachine.State))] ClassTypeReference _trueState;
        [SerializeField, ClassExtends(typeof(TelraNor.StateMachine.State))] ClassTypeReference _falseState;

        public BrainDecision Decision { get { return _decision; } }
        public Type TrueState { get { return _trueState != null ? _trueState.Type : null; } }
        public Type FalseState { get { return _falseState != null ? _falseState.Type : null; } }
    }
}
