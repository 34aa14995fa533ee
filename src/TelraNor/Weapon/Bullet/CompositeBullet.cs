/*
 * Spread bullet that never moves itself. Spawn plays the muzzle effect and works out a base firing
 * rotation from the gun point. It then spawns a set number of pooled child bullets carrying this
 * bullet's range, layer and pierce, turns each one randomly within a cone, and returns itself to
 * the pool.
 */
using TelraNor;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class CompositeBullet : BaseBullet
    {
        [SerializeField] GameObject _childBulletPrefab;
        [SerializeField] [Range(1, 50)] int _numberOfChildBullet;
        [SerializeField] [Range(0, 360)] float _coneAngleHorizontal;
        [SerializeField] [Range(0, 360)] float _coneAngleVertical;
        [SerializeField] [Tooltip("Ignore up down angle of gun point. Using for top-down game.")] bool _lockY;

        protected override void Awake() {
            // Base Awake is not called, so only the transform is cached. Movement, modifiers and
            // the coroutine tag stay unset.
            BulletTransform = transform;
        }

        public override void Spawn(Transform target, Transform gunPoint) {
            if (MuzzleEffectPrefab != null) {
                PoolFactory.Spawn(MuzzleEffectPrefab, gunPoint.position, Quaternion.LookRotation(gunPoint.forward));
            }

            Quaternion correctAngle = Quaternion.identity;

            if (_lockY) {
                // _lockY flattens the aim. For example, a gun at (0,2,0) facing (0,0.6,0.8) gives
                // a reverse point of (0,1.4,-0.8), reset to y 2, so the firing direction is
                // (0,0,0.8) and only yaw remains.
                Vector3 reverseFiringDir = gunPoint.position - gunPoint.forward;
                reverseFiringDir.y = gunPoint.position.y;
                Vector3 firingDir = gunPoint.position - reverseFiringDir;
                correctAngle = Quaternion.LookRotation(firingDir);
            } else {
                correctAngle = Quaternion.LookRotation(gunPoint.forward);
            }

            for (int i = 0; i < _numberOfChildBullet; i++) {
                // The child prefab must have a BaseBullet component for this typed spawn.
                BaseBullet loadedBullet = PoolFactory.Spawn<BaseBullet>(_childBulletPrefab);

                loadedBullet.MaxDistance = MaxDistance;
                loadedBullet.EnemyLayer = EnemyLayer;
                loadedBullet.Pierce = Pierce;
                loadedBullet.Spawn(target, gunPoint);
                // The rotation is set after the child's Spawn, replacing any aim set there.
                // Offsets are drawn in degrees from minus to plus each cone angle.
                loadedBullet.transform.rotation = Quaternion.Euler(
                    correctAngle.eulerAngles.x + UnityEngine.Random.Range(-_coneAngleVertical, _coneAngleVertical),
                    correctAngle.eulerAngles.y + UnityEngine.Random.Range(-_coneAngleHorizontal, _coneAngleHorizontal),
                    correctAngle.eulerAngles.z
                );
            }

            // This bullet never calls base Spawn, so its Despawn only returns it to the pool.
            Despawn();
        }

        public override void Despawn() {
            PoolFactory.Despawn(gameObject);
        }

        protected override System.Collections.Generic.IEnumerator<float> _CheckReachMaxDistance() {
            yield break;
        }
    }
}
