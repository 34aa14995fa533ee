/*
 * Decides whether the home actor held by the come-home state is in danger. The check needs an
 * enemy in sight, a come-home state with a home and no cooldown, the actor not already in that
 * state, and no busy skill other than Id -1. The home is then in danger if its health is low or a
 * nearby in-sight enemy targets it.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Skill;
	using Framework.Tasks;
	using Framework.PathFinding;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsHomeInDanger", menuName = "Actor/AI/IsHomeInDanger")]
	public class IsHomeInDanger : BrainDecision 
	{
		/// <summary>
		/// Fraction of max health: at 0.3, a home at 30% or less counts as in danger.
		/// </summary>
		[SerializeField] [Range(0f,1f)] private float _dangerousHealthThreshold = 0.3f;
		[SerializeField] [Range(0f, 100f)] private float _dangerousRange = 3;
		
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(!actor.TargetFinder.HasEnemyInSight)
				return false;
			
			ActorComeHomeState comeHomeState = actor.GetState<ActorComeHomeState>();
			if (comeHomeState == null || comeHomeState.Home == null)
				return false;
			if(comeHomeState.IsCoodowning)
				return false;
			if(actor.IsCurrentState<ActorComeHomeState>())
				return false;
			// A busy skill engine blocks the check unless its current skill has Id -1.
			if(actor.SkillEngine.IsBusy && actor.SkillEngine.CurrentSkill != null && actor.SkillEngine.CurrentSkill.Id != -1)
				return false;
			
			Actor home = comeHomeState.Home;
			
			if(home.Health.CurrentHealthPercentage <= _dangerousHealthThreshold)
				return true;

			foreach (Actor enemy in actor.TargetFinder.InSightEnemy) 
			{				
				// Distance is measured from this actor to the enemy, not from the home. With range
				// 3 the limit is 9, so an enemy 2.5 away (6.25) that targets the home gives true.
				float dis1 = Vector3.SqrMagnitude(enemy.CachedTransform.position - actor.CachedTransform.position);
				
				if (enemy.TargetFinder.CurrentTargetEnemy == home && dis1 <= (_dangerousRange * _dangerousRange))
					return true;
			}

			return false;
		}
	}
}
