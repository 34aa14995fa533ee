/*
 * Trigger sensor that latches the first collider entering on the target layers and holds it until
 * the sensor is disabled.
 */
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    [RequireComponent(typeof(SphereCollider))]
    public class BulletSensor : MonoBehaviour
    {
        void OnDisable() {
            Target = null;
        }

        void OnTriggerEnter(Collider other) {
            // Once a target is held, later entries are ignored, even closer ones.
            if (!TargetLayerMask.Contains(other.gameObject) || Target != null) {
                return;
            }

            Target = other.transform;
        }

        public Transform Target { get; private set; }
        public LayerMask TargetLayerMask { get; set; }
    }
}
