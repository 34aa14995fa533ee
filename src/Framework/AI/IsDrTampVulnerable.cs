/*
 * A brain decision that answers yes exactly when the deciding machine, taken as a DrTampActor, has
 * its Vulnerable flag set, which HiddenColorLightningSkill sets when it exits.
 */
using UnityEngine;
using TelraNor.StateMachine;
using Framework.Character;
using TelraNor.Inspector;
using TelraNor.Coroutine;
using TelraNor.AI;

namespace Framework.AI
{
	[CreateAssetMenu(fileName = "AI_DrTamp@Vulnerable", menuName = "Actor/World Boss/DrTamp@Vulnerable")]
	public class IsDrTampVulnerable : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			DrTampActor tamp = machine as DrTampActor;
			return tamp.Vulnerable;
		}
	}
}
