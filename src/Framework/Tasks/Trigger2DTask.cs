/*
 * Applies the configured statuses to enemy actors that stay inside this object's 2D trigger; the
 * collider is enabled only between Begin and End. A contact counts only when the actor's y is
 * within _diffY of this object's y, and the first such contact completes the task.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Tasks {
    public class Trigger2DTask : TelraNor.TaskManagement.Task {
        [SerializeField]
        private LayerMask _enemyMask;
        [SerializeField]
        private GameObject[] _statuses;
        [SerializeField]
        private TelraNor.Bullet2D.Bullet2D _bullet;
        /// <summary>
        /// Vertical tolerance: with the default 0.2, an actor at y 1.15 against this object at y
        /// 1.0 passes, while one at y 1.25 does not.
        /// </summary>
        [SerializeField]
        private float _diffY = 0.2f;

        private Collider2D _collider;

        public override void UnityAwake() {
            base.UnityAwake();
            _collider = GetComponent<Collider2D>();
        }

        public override void Begin() {
            base.Begin();
            _collider.enabled = true;
        }

        public override void End() {
            base.End();
            _collider.enabled = false;
        }

        private void OnTriggerStay2D(Collider2D collider) {
            if (_enemyMask.Contains(collider.gameObject)) {
                var actor = collider.GetComponent<Actor>();
                if (actor != null) {
                    var diff = Mathf.Abs(actor.CachedTransform.position.y - transform.position.y);
                    if (diff <= _diffY) {
                        // The status source is the bullet owner's GameObject when a bullet is
                        // assigned and this object otherwise; this object's instance id is passed
                        // as well.
                        actor.StatusEngine.AddStatuses(_bullet != null ? _bullet.Owner.gameObject : gameObject, gameObject.GetInstanceID(), _statuses);
                    IsCompleted = true;}
                }
            }
        }
    }
}
