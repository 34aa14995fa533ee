/*
 * Reports whether the actor's keep-distance state is cooling down.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;

	using Framework.AI;
	using Framework.Character;
	using UnityEngine;

	[CreateAssetMenu(fileName = "AI_KeepDistanceCooldown", menuName = "Actor/AI/KeepDistanceCooldown")]
	public class AIKeepDistanceCooldown : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;
			// An actor without an ActorKeepDistanceState gives false instead of a failed lookup.
			if(actor.HasState<ActorKeepDistanceState>())
				return actor.GetState<ActorKeepDistanceState>().IsCooldowning;
			return false;
		}
	}
}
