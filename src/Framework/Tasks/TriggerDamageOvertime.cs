/*
 * Every _period seconds, damages each enemy in the caster's sight whose position lies inside this
 * object's Collider2D, and completes after _duration seconds. Both timers advance by
 * Time.fixedDeltaTime on each Run and restart at zero in Begin.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class TriggerDamageOvertime : SkillTask {
        [SerializeField]
        private Damage.DamageDealer _damageDealer;
        [RangeAttribute(0, 100)]
        [SerializeField]
        private float _duration;
        [RangeAttribute(0, 10)]
        [SerializeField]
        private float _period;

        Collider2D _col;
        float _durationTimer;
        float _periodTimer;

        public override void UnityAwake() {
            base.UnityAwake();
            _col = GetComponent<Collider2D>();
        }

        public override void Begin() {
            base.Begin();
            _durationTimer = 0;
            _periodTimer = 0;
        }

        public override void Run() {
            base.Run();

            // Example: with period 0.5, duration 2 and ticks of 0.02, damage lands about every 25
            // ticks, four times in all. The last hit still happens on the completing tick, because
            // the period check runs after the duration check.
            _durationTimer += Time.fixedDeltaTime;
            _periodTimer += Time.fixedDeltaTime;
            if (_durationTimer >= _duration) {
                _durationTimer = 0;
                IsCompleted = true;
            }

            if (_periodTimer >= _period) {
                _periodTimer = 0;
                foreach (var item in Caster.TargetFinder.InSightEnemy) {
                    if (_col.OverlapPoint(item.CachedTransform.position)) {
                        _damageDealer.DealDamage(Caster, item, Skill.Id);
                    }
                }
            }
        }
    }
}
