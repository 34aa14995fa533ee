/*
 * Decides whether the actor is clear of threats. As a side effect it records the potential threat
 * it finds on the keep-distance state.
 */
namespace Framework.AI
{
	using TelraNor.AI;
	using TelraNor.StateMachine;
	
	using Framework.AI;
	using Framework.Character;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_SafeDistance", menuName = "Actor/AI/SafeDistance")]
	public class AISafeDistance : BrainDecision 
	{
		public override bool Decide (MachineInterface machine)
		{
			Actor actor = machine as Actor;
			ActorKeepDistanceState state = actor.GetState<ActorKeepDistanceState>();
			
			// While cooling down, the threat lookup is skipped and CurrentThreat keeps its old
			// value.
			if(state.IsCooldowning)
				return true;
			
			Actor enemy = state.FindPotentialThreat();
			// This is written on every call past the cooldown, so null here clears the previous
			// threat.
			state.CurrentThreat = enemy;
			if(enemy != null)
			{
				float d = state.Distance;
				Vector3 vec = enemy.CachedTransform.position - actor.CachedTransform.position;
				float m = Vector3.SqrMagnitude(vec);
				
				// Squared distances avoid a square root. With Distance 3 and an enemy 2 units
				// away, 4 < 9 gives false.
				if(m < (d * d))
				{
					return false;
				}
			}
			return true;
		}
	}
}
