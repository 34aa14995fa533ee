/*
 * Combines child decisions into one answer, folding strictly left to right with no precedence:
 * each entry's result, negated when IsNot is set, replaces the running value on NONE, is ANDed on
 * AND, or ORed otherwise. Every child's Decide runs, even after the outcome is already fixed. For
 * A (NONE), B (AND, not), C (OR) the result is (A && !B) || C; an empty list returns false.
 */
using TelraNor.StateMachine;
using System;
using UnityEngine;

namespace TelraNor.AI
{
    [CreateAssetMenu(menuName = "Actor/AI/DecisionGroup", fileName = "DecisionGroup")]
    public class BrainDecisionGroup : BrainDecision
    {
        [SerializeField] DecisionOperator[] _decisionOperators;

        public override Boolean Decide(MachineInterface machine)
        {
            Boolean result = false;

            for (Int32 i = 0; i < _decisionOperators.Length; i++)
            {
                DecisionOperator u = _decisionOperators[i];
                Boolean d = u.Decision.Decide(machine);

                d = u.IsNot ? !d : d;

                // An AND as the first entry always yields false, since result starts false, while
                // an OR first just takes d.
                if (u.Operator == BooleanOperator.NONE)
                    result = d;
                else if (u.Operator == BooleanOperator.AND)
                    result = result && d;
                else
                    result = result || d;
            }

            return result;
        }

        [Serializable]
        class DecisionOperator
        {
            [SerializeField] BrainDecision _decision;
            [SerializeField] BooleanOperator _operator;
            [SerializeField] Boolean _not;

            public BrainDecision Decision { get { return _decision; } }
            public BooleanOperator Operator { get { return _operator; } }
            public Boolean IsNot { get { return _not; } }
        }
    }
}
