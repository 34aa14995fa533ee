/*
 * True only while the skill engine has a current skill whose Id lies in 0 to 2.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_HasExecutingActiveSkill", menuName = "Actor/AI/HasExecutingActiveSkill")]
	public class AIHasExecutingActiveSkill : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(actor.SkillEngine.CurrentSkill == null)
				return false;
			
			int id = actor.SkillEngine.CurrentSkill.Id;
			// The range is inclusive, so Ids 0, 1 and 2 pass, while -1 or 3 give false.
			return id >= 0 && id <= 2;
		}
	}
}
