/*
 * True only when the actor has an ActorRageState and its status engine holds a Rage status; if
 * either is missing, it gives false.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using Framework.Status;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_IsRage", menuName = "Actor/AI/IsRage")]
	public class IsRage : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(!actor.HasState<ActorRageState>())
				return false;
			
			return actor.StatusEngine.HasStatus<Rage>();
		}
	}
}
