/*
 * Decides whether the actor should pursue its current target. It needs a pursuit state that is not
 * cooling down, a target finder, and a current target far enough away.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Skill;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_NeedToPursuitTarget", menuName = "Actor/AI/Need To Pursuit Target")]
	public class NeedToPursuitTarget : BrainDecision
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(!actor.HasState<ActorPursuitState>() || actor.TargetFinder == null)
				return false;
			
			ActorPursuitState pursuitState = actor.GetState<ActorPursuitState>();
			if(pursuitState.IsCoodowning)
				return false;
			
			Actor enemy = actor.TargetFinder.CurrentTargetEnemy;
			if(enemy == null)
				return false;
			// The squared distance is compared with EndPursuitRange as it is. Targets 3 units
			// apart give 9, which is true when EndPursuitRange is 9 or less.
			float f = Vector3.SqrMagnitude(actor.CachedTransform.position - enemy.CachedTransform.position);
			return f >= pursuitState.EndPursuitRange;
		}
	}
}
