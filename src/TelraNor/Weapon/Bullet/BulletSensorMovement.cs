/*
 * Flies straight until the child BulletSensor latches a target, then faces the target and moves
 * straight toward it each frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BulletSensorMovement : BaseBulletMovement
    {
        [SerializeField] [Range(0.1f, 100f)] float _turningSpeed;

        BulletSensor _sensor;

        protected override void Awake() {
            base.Awake();

            // The sensor must be on this object or a child, or later accesses fail.
            _sensor = GetComponentInChildren<BulletSensor>();
        }

        void Start() {
            // The layer is copied once here, so later changes to the bullet's EnemyLayer are not
            // passed to the sensor.
            _sensor.TargetLayerMask = TargetLayerMask;
        }

        protected override IEnumerator<float> _MovementMethod() {
            while (true) {
                if (_sensor.Target == null) {
                    BulletTransform.Translate(BulletTransform.forward * Speed * Time.deltaTime, Space.World);
                } else {
                    BulletTransform.LookAt(_sensor.Target.position);
                    BulletTransform.position = Vector3.MoveTowards(BulletTransform.position, _sensor.Target.position, Time.deltaTime * Speed);
                }

                yield return 0f;
            }
        }
    }
}
