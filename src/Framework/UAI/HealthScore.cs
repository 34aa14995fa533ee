/*
 * Scorer whose score is the actor's current health percentage, passed through without scaling.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
	public class HealthScore : ContextualScorer {
        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            return c.Actor.Health.CurrentHealthPercentage;
        }
	}
}
