/*
 * Projectile bullet. Spawn places and orients it at the gun point, then starts the base distance
 * check and the movement coroutine. The check despawns it once it passes MaxDistance from the
 * firing point. Each trigger entry counts toward pierce, may send a hit event with modifier-scaled
 * damage, and ends the bullet once the count is within one of Pierce. Despawn pauses the check,
 * stops movement, spawns the impact effect and returns to the pool.
 */
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class ShellBullet : BaseBullet
    {
        [SerializeField] float _damage;
        [SerializeField] [Tooltip("Ignore up down angle of gun point. Using for top-down game.")] bool _ignoreVerticalAngle;

        float _sqrDis;
        Vector3 _gunPointFiringPosition;
        int _pierceCounter;
        /// <summary>
        /// One hit info reused for every hit this bullet sends.
        /// </summary>
        BasicBulletHitInfo _hitInfo = new BasicBulletHitInfo();

        public override void Despawn() {
            base.Despawn();
            Movement.Stop();

            if (ImpactEffectPrefab != null) {
                GameObject go = PoolFactory.Spawn(ImpactEffectPrefab, transform.position, Quaternion.identity);
            }

            PoolFactory.Despawn(gameObject);
        }

        public override void Spawn(Transform target, Transform gunPoint) {
            if (gunPoint != null) {
                // The pierce count restarts with each launch of a pooled bullet.
                _pierceCounter = 0;
                Quaternion correctAngle = Quaternion.identity;

                if (_ignoreVerticalAngle) {
                    Vector3 reverseFiringDir = gunPoint.position - gunPoint.forward;
                    Vector3 firingDir = gunPoint.position - reverseFiringDir;
                    // Zeroing y keeps the shot level for top-down play.
                    firingDir.y = 0f;
                    correctAngle = Quaternion.LookRotation(firingDir);
                } else {
                    correctAngle = Quaternion.LookRotation(gunPoint.forward);
                }

                BulletTransform.position = gunPoint.position;
                BulletTransform.rotation = correctAngle;
                _gunPointFiringPosition = gunPoint.position;
                // Squared range is compared with squared distance each frame. For example,
                // MaxDistance 20 stores 400.
                _sqrDis = MaxDistance * MaxDistance;

                if (MuzzleEffectPrefab != null) {
                    GameObject go = PoolFactory.Spawn(MuzzleEffectPrefab, gunPoint.position, correctAngle);
                }

                base.Spawn(target, gunPoint);
                // Movement starts after base Spawn, so both coroutines begin from the position set
                // above.
                Movement.Move(target, gunPoint);
            }
        }

        protected override System.Collections.Generic.IEnumerator<float> _CheckReachMaxDistance() {
            while (true) {
                if (BulletTransform != null) {
                    if (Vector3.SqrMagnitude(BulletTransform.position - _gunPointFiringPosition) > _sqrDis) {
                        Despawn();
                    }
                } else {
                    base.Despawn();
                }

                yield return 0f;
            }
        }

        void OnTriggerEnter(Collider other) {
            _pierceCounter++;
            // Pierce 2.5 gives diff 1.5 on the first entry, so rate is 1, the hit is certain, and
            // the bullet continues. On the second entry diff is 0.5, so it hits with chance 0.5
            // and then despawns.
            float diff = Mathf.Abs(Pierce - _pierceCounter);
            float rate = diff >= 1f ? 1f : diff;

            if (UnityEngine.Random.Range(0f, 1f) - rate <= 0f) {
                _hitInfo.Damage = _damage;

                // Modifiers multiply together. For example, 0.5 and 0.8 turn 10 into 4.
                foreach (IBulletDamageModifier mod in Modifiers) {
                    _hitInfo.Damage *= mod.GetModifier();
                }

                _hitInfo.HitCollider = other;
                _hitInfo.HitPosition = BulletTransform.position;
                _hitInfo.HitDirection = BulletTransform.position - _gunPointFiringPosition;

                SendHitEvent(_hitInfo);
            }

            // With Pierce 0, the first entry gives diff 1, so it hits once and ends the bullet.
            if (diff <= 1f) {
                Despawn();
            }
        }
    }
}
