/*
 * True when the actor's position matches that of the home actor held by its ActorComeHomeState.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_ReachHome", menuName = "Actor/AI/ReachHome")]
	public class AIReachHome : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			
			Transform home = actor.GetState<ActorComeHomeState>().Home.CachedTransform;
			// The Compare extension decides whether the positions match, not the == operator.
			return actor.CachedTransform.position.Compare(home.position);
		}
	}
}
