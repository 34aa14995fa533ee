/*
 * True when the actor has a target finder and that finder holds a current target enemy.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	using TelraNor.Util;
	
	[CreateAssetMenu(fileName = "AI_HasCurrentTarget", menuName = "Actor/AI/HasCurrentTarget")]
	public class AIHasCurrentTarget : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			// An actor without a target finder counts as having no target instead of throwing.
			if(actor.TargetFinder == null)
				return false;
			return actor.TargetFinder.CurrentTargetEnemy != null;
		}
	}
}
