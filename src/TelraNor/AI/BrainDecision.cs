/*
 * Abstract asset type whose Decide returns a yes or no answer for a state machine.
 */
using TelraNor.StateMachine;
using UnityEngine;
using System;

namespace TelraNor.AI
{
    public abstract class BrainDecision : ScriptableObject
    {
        public abstract Boolean Decide(MachineInterface machine);
    }
}
