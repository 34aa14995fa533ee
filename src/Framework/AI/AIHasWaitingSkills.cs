/*
 * Decision that mirrors the skill engine's HasWaitingSkills flag for the actor driving the
 * machine, with no checks or side effects.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Skill;
	using UnityEngine;

	[CreateAssetMenu(fileName = "AI_HasWaitingSkill", menuName = "Actor/AI/HasWaitingSkill")]
	public class AIHasWaitingSkills : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.SkillEngine.HasWaitingSkills;
		}
	}
}
