/*
 * Reports IsMovingNextWave from the actor's MinionMoveNextWaveState; an actor lacking that state
 * gives false.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;

	[CreateAssetMenu(fileName = "AI_IsMinionMovingNextWave", menuName = "Actor/AI/IsMinionMovingNextWave")]
	public class IsMovingNextWave : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			if(!actor.HasState<MinionMoveNextWaveState>())
				return false;
			return actor.GetState<MinionMoveNextWaveState>().IsMovingNextWave;
		}
	}
}
