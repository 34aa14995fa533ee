/*
 * Returns ReachTaget from the actor's ActorRandomMovement state; the state must exist, as it is
 * fetched directly.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_ReachRandMovementDest", menuName = "Actor/AI/ReachRandMovementDest")]
	public class AIReachRandMovementDest : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.GetState<ActorRandomMovement>().ReachTaget;
		}
	}
}
