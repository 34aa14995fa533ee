/*
 * Scorer that walks the actor's in-sight enemies and keeps those within a set distance and within
 * an angle range measured from the actor's facing direction. Its weights and limits are set in the
 * inspector.
 */
using UnityEngine;
using UtilityAI;
using TelraNor.Util;
using Framework.Character;

namespace Framework.UAI {
	public class ThreatAhead : ContextualScorer {
        #region Fields

        [SerializeField]
        private float _damageWeight;

        [SerializeField]
        private float _healthWeight;

        /// <summary>
        /// Plain distance, squared before the comparison, so 5 matches a squared distance of 25 or
        /// less.
        /// </summary>
        [SerializeField]
        private float _distance;

        [SerializeField]
        [Header("Angle from -180 to 180 degrees")]
        private float _angleMin;

        [SerializeField]
        private float _angleMax;

        #endregion // Fields

        #region Methods
        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            var actor = c.Actor;
            float totalThreatScore = 0f;
            float actorScore = 0f;
            foreach (var enemy in actor.TargetFinder.InSightEnemy) {
                // Comparing squared distances avoids a square root for every enemy.
                float dist = Vector3.SqrMagnitude(actor.CachedTransform.position - enemy.CachedTransform.position);
                if (dist <= _distance * _distance) {
                    float angle = Vector3.Angle(actor.MovementEngine.FacingDirection, enemy.CachedTransform.position - actor.CachedTransform.position);
                    // Both angle limits are inclusive.
                    if (_angleMin <= angle && angle <= _angleMax) {
                    }
                }
            }

            return actorScore / 100;
        }
        #endregion // Methods
	}
}
