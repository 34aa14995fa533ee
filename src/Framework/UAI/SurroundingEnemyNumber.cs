/*
 * Scorer that counts the in-sight enemies within a radius of the actor and scales the count down
 * by 100.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
	public class SurroundingEnemyNumber : ContextualScorer {

        /// <summary>
        /// Squared radius, compared against squared distances; a 3-unit radius is entered as 9.
        /// </summary>
        [SerializeField]
        private float _sqrRadius;

        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            var actor = c.Actor;
            float result = 0f;

            foreach (var enemy in actor.TargetFinder.InSightEnemy) {
                float dist = Vector3.SqrMagnitude(actor.CachedTransform.position - enemy.CachedTransform.position);
                if (dist <= _sqrRadius) {
                    result += 1;
                }
            }

            // For example, four enemies in range give 0.04.
            return result / 100;
        }
	}
}
