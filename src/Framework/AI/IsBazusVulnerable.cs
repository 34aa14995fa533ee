/*
 * Decision that fires while the BazusActor's Vulnerable flag is set. BazusSummon sets the flag,
 * and BazusVulnerableState clears it on exit.
 */
namespace Framework.AI
{
    using Framework.Character;
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_Bazus@Vulnerable", menuName = "Actor/World Boss/Bazus@Vulnerable")]
    public class IsBazusVulnerable : BrainDecision
    {
        public IsBazusVulnerable()
        {
        }

        /// <summary>
        /// Casts the machine to BazusActor, so it must only be used on that actor type.
        /// </summary>
        public override bool Decide(MachineInterface machine)
        {
            var bazus = machine as BazusActor;
            return bazus.Vulnerable;
        }
    }
}
