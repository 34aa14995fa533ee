/*
 * Scorer that returns 1 while the actor's target finder has an enemy in sight, and 0 otherwise.
 */
using UnityEngine;
using UtilityAI;

namespace Framework.UAI {
	public class FoundEnemy : ContextualScorer {
        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            return c.Actor.TargetFinder.HasEnemyInSight ? 1f : 0f;
        }
	}
}
