/*
 * Decides whether the actor reacts to being hurt. Death or a Stun or Shackle status rules it out,
 * and being in ActorHurtState already keeps it true. Otherwise IsHurt decides, unless a skill with
 * Id 0 to 2 is running.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Skill;
	using Framework.Tasks;
	using Framework.Status;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsHurt", menuName = "Actor/AI/IsHurt")]
	public class AIIsHurt : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(actor.Die)
				return false;
			if(actor.StatusEngine.HasStatus<Stun>() ||
				actor.StatusEngine.HasStatus<Shackle>())
				return false;

			if(actor.IsCurrentState<ActorHurtState>())
				return true;
			
			if(actor.IsHurt)
			{
				BaseSkill s = actor.SkillEngine.CurrentSkill;
				// A hurt actor keeps its skill when its Id is 0 to 2, except a MultiTaskSkill
				// whose current task is a RunningToTargetTask or null.
				if(s != null && s.Id >= 0 && s.Id <= 2)
				{
					// This is an exact type match, so subclasses of MultiTaskSkill take the else
					// branch and return false.
					if(s.GetType() == typeof(MultiTaskSkill))
					{
						MultiTaskSkill m = s as MultiTaskSkill;
						if(m.CurrentTask != null && m.CurrentTask.GetType() != typeof(RunningToTargetTask))
							return false;
					}
					else
						return false;
				}
			}
			return actor.IsHurt;
		}
	}
}
