/*
 * True when player input is in semi-auto mode and not currently active. A cleared SemiAuto flag or
 * active input gives false.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Status;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsSemiAuto", menuName = "Actor/AI/Is Semi Auto")]
	public class IsSemiAuto : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.PlayerInput.SemiAuto && !actor.PlayerInput.Active;
		}
	}
}
