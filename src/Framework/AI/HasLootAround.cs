/*
 * Reports HasLootAround from the machine's ActorLootState, querying the machine directly. A
 * machine without a loot state gives false.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;

	
	[CreateAssetMenu(fileName = "AI_HasLootAround", menuName = "Actor/AI/Has Loot Around")]
	public class HasLootAround : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(machine.HasState<ActorLootState>())
				return machine.GetState<ActorLootState>().HasLootAround;
			return false;
		}
	}
}
