/*
 * Bullet that finds enemies within MaxDistance of the gun point and spawns one pooled child bullet
 * per enemy found, giving each child that enemy as its target, then returns itself to the pool.
 * Children inherit range and enemy layer and get a random cone spread around the gun point's aim,
 * optionally flattened to yaw only.
 */
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class MultiTargetBullet : BaseBullet
    {
        [SerializeField] int _damage;
        [SerializeField] int _targetNumber;
        [SerializeField] GameObject _childBulletPrefab;
        [SerializeField] [Range(0, 360)] float _coneAngleHorizontal;
        [SerializeField] [Range(0, 360)] float _coneAngleVertical;
        [SerializeField] [Tooltip("Ignore up down angle of gun point. Using for top-down game.")] bool _lockY;

        Collider[] _targetColliders;

        protected override void Awake() {
            base.Awake();

            // The buffer size is the most enemies one shot can target. For example, 3 means at
            // most three children even with more enemies in range.
            _targetColliders = new Collider[_targetNumber];
        }

        public override void Despawn() {
            PoolFactory.Despawn(gameObject);
        }

        public override void Spawn(Transform target, Transform gunPoint) {
            // The non-alloc query fills the buffer and returns how many slots hold this call's
            // results. Entries past that count are not read.
            int targetRemain = Physics.OverlapSphereNonAlloc(gunPoint.position, MaxDistance, _targetColliders, EnemyLayer);

            if (MuzzleEffectPrefab != null) {
                PoolFactory.Spawn(MuzzleEffectPrefab, gunPoint.position, Quaternion.LookRotation(gunPoint.forward));
            }

            Quaternion correctAngle = Quaternion.identity;

            if (_lockY) {
                // Same flattening as CompositeBullet: the gun point's y is restored on the reverse
                // point, so the firing direction has no vertical part.
                Vector3 reverseFiringDir = gunPoint.position - gunPoint.forward;
                reverseFiringDir.y = gunPoint.position.y;
                Vector3 firingDir = gunPoint.position - reverseFiringDir;
                correctAngle = Quaternion.LookRotation(firingDir);
            } else {
                correctAngle = Quaternion.LookRotation(gunPoint.forward);
            }

            for (int i = 0; i < targetRemain; i++) {
                BaseBullet loadedBullet = PoolFactory.Spawn<BaseBullet>(_childBulletPrefab);
                Transform colliderTrans = _targetColliders[i].transform;

                loadedBullet.MaxDistance = MaxDistance;
                loadedBullet.EnemyLayer = EnemyLayer;
                // Each child aims at a different found collider, so homing movements steer toward
                // separate enemies.
                loadedBullet.Spawn(colliderTrans, gunPoint);
                loadedBullet.transform.rotation = Quaternion.Euler(
                    correctAngle.eulerAngles.x + UnityEngine.Random.Range(-_coneAngleVertical, _coneAngleVertical),
                    correctAngle.eulerAngles.y + UnityEngine.Random.Range(-_coneAngleHorizontal, _coneAngleHorizontal),
                    correctAngle.eulerAngles.z
                );
            }

            // Returns to the pool right after spawning its children, with no base pause since base
            // Spawn was never called.
            Despawn();
        }

        protected override System.Collections.Generic.IEnumerator<float> _CheckReachMaxDistance() {
            yield return 0f;
        }
    }
}
