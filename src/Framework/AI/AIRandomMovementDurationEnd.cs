/*
 * Reads IsMovingDurationEnd from the actor's ActorRandomMovement state, which must be present
 * since it is fetched without a HasState check.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_RandomMovementDurationEnd", menuName = "Actor/AI/RandomMovementDurationEnd")]
	public class AIRandomMovementDurationEnd : BrainDecision
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.GetState<ActorRandomMovement>().IsMovingDurationEnd;
		}
	}
}
