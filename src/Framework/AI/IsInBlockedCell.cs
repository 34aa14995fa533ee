/*
 * True when the movement engine reports the actor is on a blocked cell; IsOnBlockedCell is called
 * on every decision.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsInBlockedCell", menuName = "Actor/AI/Is In Blocked Cell")]
	public class IsInBlockedCell : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.MovementEngine.IsOnBlockedCell();
		}
	}
}
