/*
 * True only when the skill engine has no available active skill and is not busy. A busy engine
 * makes it false even when nothing is castable.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_NoSkillAvailable", menuName = "Actor/AI/NoSkillAvailable")]
	public class AINoSkillAvailable : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return !actor.SkillEngine.HasAvailableActiveSkill && !actor.SkillEngine.IsBusy;
		}
	}
}
