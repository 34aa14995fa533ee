/*
 * Decision that is true whenever the actor's target finder reports an enemy in sight; it reads the
 * flag and changes nothing.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;

	[CreateAssetMenu(fileName = "AI_EnemyFound", menuName = "Actor/AI/EnemyFound")]
	public class AIEnemyFound : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			return actor.TargetFinder.HasEnemyInSight;
		}
	}
}
