/*
 * Decision that returns the skill engine's IsBusy flag for the actor, changing nothing.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;

	[CreateAssetMenu(fileName = "AI_LockedByExecutingSkill", menuName = "Actor/AI/Locked By Executing Skill")]
	public class AILockedByExecutingSkill : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.SkillEngine.IsBusy;
		}
	}
}
