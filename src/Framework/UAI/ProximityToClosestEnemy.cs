/*
 * Scorer that casts the context to an actor context and returns a score of 0.
 */
using UnityEngine;
using UtilityAI;

namespace Framework.UAI {
	public class ProximityToClosestEnemy : ContextualScorer {
        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            return 0;
        }
	}
}
