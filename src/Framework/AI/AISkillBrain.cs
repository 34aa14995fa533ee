/*
 * Decision with a side effect: each call asks the skill engine to cast a random available skill
 * and returns the bool that cast reports.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_SkillBrain", menuName = "Actor/AI/SkillBrain")]
	public class AISkillBrain : BrainDecision
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.SkillEngine.CastRandomAvailableSkill();
		}
	}
}
