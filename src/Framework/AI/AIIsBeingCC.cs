/*
 * True while any status on the actor carries the CC tag, as reported by the status engine's tag
 * lookup.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Status;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsBeingCC", menuName = "Actor/AI/IsBeingCC")]
	public class AIIsBeingCC : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.StatusEngine.HasStatusWithTag(StatusTag.CC);
		}
	}
}
