/*
 * While enemy colliders stay inside this bullet's trigger, pushes them along the bullet's right
 * direction. Each collider's transform is cached by its instance id.
 */
using UnityEngine;
using TelraNor.Bullet2D;
using System.Collections.Generic;

namespace Framework {
    public class BulletPushBack : MonoBehaviour {
        [SerializeField]
        private float _speed = 10f;

        private Bullet2D _bullet;

        private Transform _trans;

        private Dictionary<int, Transform> _transDict;

        /// <summary>
        /// Awake runs before the first OnEnable, so the dictionary exists here; clearing it drops
        /// transforms cached during an earlier activation.
        /// </summary>
        private void OnEnable() {
            _transDict.Clear();
        }

        private void Awake() {
            _trans = transform;
            _bullet = GetComponent<Bullet2D>();

            _transDict = new Dictionary<int, Transform>(3);
        }

        private void OnTriggerStay2D(Collider2D collider) {
            if (!ExtensionLayerMask.Contains(_bullet.EnemyLayer, collider.gameObject)) {
                return;
            }

            Transform t = null;

            var id = collider.GetInstanceID();
            if (_transDict.ContainsKey(id)) {
                t = _transDict[id];
            } else {
                t = collider.transform;
                _transDict.Add(id, t);
            }

            // Trigger stay runs on the physics step, so fixed delta time is used; speed 10 with a
            // 0.02 step moves the target 0.2 units.
            t.position += _trans.right * _speed * Time.fixedDeltaTime;
        }

    }
}
