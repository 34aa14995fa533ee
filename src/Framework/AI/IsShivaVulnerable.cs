/*
 * A brain decision that returns true while the machine, taken as the Shiva actor, has its
 * Vulnerable flag set.
 */
using TelraNor.AI;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.AI
{
    [CreateAssetMenu(fileName = "AI_Shiva@Vulnerable", menuName = "Actor/World Boss/Shiva@Vulnerable")]
    public class IsShivaVulnerable : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Character.ShivaActor shivaActor = machine as Character.ShivaActor;
            return shivaActor.Vulnerable;
        }
    }
}
