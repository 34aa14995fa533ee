/*
 * True while the actor's movement engine reports it is moving; a plain read of IsMoving.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsMoving", menuName = "Actor/AI/IsMoving")]
	public class AIIsMoving : BrainDecision
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.MovementEngine.IsMoving;
		}
	}
}
