/*
 * Beam-like bullet that parents itself to the gun point and damages each enemy inside its trigger
 * once per second. Enemy colliders and their hit-info objects sit in two parallel lists at
 * matching indices. Hit infos are recycled through a queue so enters and exits stop allocating
 * once warmed up. Update sends one hit event per tracked collider each second and drops colliders
 * that were destroyed or deactivated. Despawn returns every hit info to the queue, clears tracking
 * and the timer, pauses the base coroutine and goes back to the pool.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.Weapon.Bullet;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class ContinuousBullet : BaseBullet
    {
        [SerializeField] [Range(0f, 100f)] float _damagePerSec;

        /// <summary>
        /// Index i here pairs with index i in _hitInfoList. Every add and removal touches both
        /// lists.
        /// </summary>
        List<Collider> _targetColliders;
        List<IBulletHitEventInfo> _hitInfoList;
        Queue<IBulletHitEventInfo> _hitInfoStorage;
        float _timer;

        #region Messages

        protected override void Awake() {
            base.Awake();

            _targetColliders = new List<Collider>(10);
            _hitInfoList = new List<IBulletHitEventInfo>(10);
            _hitInfoStorage = new Queue<IBulletHitEventInfo>(10);
        }

        void Update() {
            _timer += Time.deltaTime;

            // The timer resets to zero instead of subtracting one, so leftover time is dropped and
            // a tick fires on the first frame at or past one second.
            if (_timer >= 1f) {
                _timer = 0f;

                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for (int i = _targetColliders.Count - 1; i >= 0; i--) {
                    // A destroyed collider compares equal to null here, so it is removed along
                    // with inactive ones.
                    if (_targetColliders[i] == null || !_targetColliders[i].gameObject.activeInHierarchy) {
                        _hitInfoStorage.Enqueue(_hitInfoList[i]);
                        _hitInfoList.RemoveAt(i);
                        _targetColliders.RemoveAt(i);
                        continue;
                    }

                    // The cast relies on only BasicBulletHitInfo instances entering the queue in
                    // this class.
                    var hitInfo = _hitInfoList[i] as BasicBulletHitInfo;
                    hitInfo.Damage = _damagePerSec;
                    hitInfo.HitCollider = _targetColliders[i];
                    SendHitEvent(hitInfo);
                }
            }
        }

        #endregion

        public override void Despawn() {
            // Hit infos go back to the queue before the lists are cleared, so the next life reuses
            // them.
            for (int i = 0; i < _hitInfoList.Count; i++) {
                _hitInfoStorage.Enqueue(_hitInfoList[i]);
            }
            _hitInfoList.Clear();
            _targetColliders.Clear();
            _timer = 0f;

            base.Despawn();
            PoolFactory.Despawn(gameObject);
        }

        public override void Spawn(Transform target, Transform gunPoint) {
            // Parents to the gun point at zero offset so the beam follows the weapon with no
            // movement of its own.
            BulletTransform.SetParent(gunPoint);
            BulletTransform.localPosition = Vector3.zero;
            BulletTransform.localRotation = Quaternion.identity;

            base.Spawn(target, gunPoint);
        }

        #region Collider Event Handling

        void OnTriggerEnter(Collider other) {
            if (!EnemyLayer.Contains(other.gameObject)) {
                return;
            }

            _targetColliders.Add(other);

            // The queue is topped up first so Dequeue never runs empty.
            if (_hitInfoStorage.Count == 0) {
                _hitInfoStorage.Enqueue(new BasicBulletHitInfo());
            }

            _hitInfoList.Add(_hitInfoStorage.Dequeue());
        }

        void OnTriggerExit(Collider other) {
            if (!EnemyLayer.Contains(other.gameObject)) {
                return;
            }

            // Removes the hit info at the collider's index so both lists stay aligned.
            int index = _targetColliders.IndexOf(other);
            IBulletHitEventInfo tmp = _hitInfoList[index];
            _hitInfoStorage.Enqueue(tmp);
            _hitInfoList.RemoveAt(index);
            _targetColliders.Remove(other);
        }

        #endregion

        protected override System.Collections.Generic.IEnumerator<float> _CheckReachMaxDistance() {
            yield return 0f;
        }
    }
}
