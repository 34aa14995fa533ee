/*
 * True when the actor's ActorPatrolWaypoint state reports ReachWayPoint; an actor without a patrol
 * state always gives false.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_ReachWaypoint", menuName = "Actor/AI/ReachWaypoint")]
	public class AIReachWaypoint : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			
			if(actor.HasState<ActorPatrolWaypoint>())
				return actor.GetState<ActorPatrolWaypoint>().ReachWayPoint;
			return false;
		}
	}
}
