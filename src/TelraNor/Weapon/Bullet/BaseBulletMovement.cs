/*
 * Base for 3D bullet movers. Move stores the target and gun point and runs the subclass's
 * _MovementMethod as a tagged coroutine, resuming it on later calls instead of starting another.
 * Stop pauses it. Subclasses read the cached transform, target, gun point, speed and the owning
 * bullet's enemy layer.
 */
using System.Collections.Generic;
using TelraNor.Coroutine;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public abstract class BaseBulletMovement : MonoBehaviour
    {
        [SerializeField] float _speed;
        BaseBullet _bullet;
        Transform _trans;
        Transform _target;
        Transform _gunPoint;

        string _tag;

        #region Public

        public float Speed { get { return _speed; } }

        #endregion

        #region Protected

        protected Transform BulletTransform { get { return _trans; } }

        protected Transform Target { get { return _target; } }
        protected Transform GunPoint { get { return _gunPoint; } }

        /// <summary>
        /// Needs a BaseBullet on the same GameObject and reads its layer on each access.
        /// </summary>
        protected LayerMask TargetLayerMask { get { return _bullet.EnemyLayer; } }

        #endregion

        #region Messages

        protected virtual void Awake() {
            _bullet = GetComponent<BaseBullet>();
            // The 'm' prefix plus the instance ID gives this component its own coroutine tag,
            // apart from the bullet's distance-check tag.
            _tag = "m" + GetInstanceID();
            _trans = transform;
        }

        #endregion

        /// <summary>
        /// Target and gun point are stored before the coroutine runs, so the coroutine always sees
        /// this launch's values.
        /// </summary>
        public virtual void Move(Transform target, Transform gunPoint) {
            _target = target;
            _gunPoint = gunPoint;

            if (Timing.TagExist(_tag)) {
                Timing.ResumeCoroutines(_tag);
            } else {
                Timing.RunCoroutine(_MovementMethod(), _tag);
            }
        }

        public virtual void Stop() {
            Timing.PauseCoroutines(_tag);
        }

        protected abstract IEnumerator<float> _MovementMethod();
    }
}
