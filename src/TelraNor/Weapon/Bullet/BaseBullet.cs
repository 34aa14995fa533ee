/*
 * Shared base for 3D bullets. It stores the spawn context (target and gun point), effect prefabs,
 * range and enemy layer, and runs one distance-check coroutine per instance. Spawn records the
 * target and gun point, then resumes the check coroutine if Timing already knows its tag, or
 * starts it otherwise. Despawn pauses it, so a pooled bullet reuses one coroutine across lives.
 * Awake caches the movement component and every damage modifier on the same GameObject. Subclasses
 * report hits through SendHitEvent, which broadcasts on the Messenger.
 */
using System.Collections.Generic;
using TelraNor.Coroutine;
using TelraNor.EventSystem;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public abstract class BaseBullet : MonoBehaviour
    {
        /// <summary>
        /// Listeners must subscribe with this exact string and an IBulletHitEventInfo argument to
        /// receive hits.
        /// </summary>
        public const string EVENT_BULLET_HIT = "bullethit";

       [SerializeField] GameObject _mainEffect;
       [SerializeField] GameObject _muzzleEffect;
       [SerializeField] GameObject _impactEffect;
        float _maxDistance;
        LayerMask _enemyLayer;
        BaseBulletMovement _movement;

        /// <summary>
        /// The instance ID as text, giving this bullet its own coroutine tag.
        /// </summary>
        string _tagCheckDistance;

        Transform _target;
        Transform _gunPoint;

        Transform _trans;

        IBulletDamageModifier[] _modifiers;

        #region Public

        public GameObject MainEffectPrefab { get { return _mainEffect; } }
        public GameObject MuzzleEffectPrefab { get { return _muzzleEffect; } }
        public GameObject ImpactEffectPrefab { get { return _impactEffect; } }

        public LayerMask EnemyLayer {
            set {
                _enemyLayer = value;
            }
            get {
                return _enemyLayer;
            }
        }

        public float MaxDistance {
            set {
                _maxDistance = value;
            }
            get {
                return _maxDistance;
            }
        }

        public BaseBulletMovement Movement { get { return _movement; } }
        public Transform Target { get { return _target; } }
        public Transform GunPoint { get { return _gunPoint; } }

        /// <summary>
        /// Read by ShellBullet to decide hit chance and when to stop. Spawner bullets copy it to
        /// their children.
        /// </summary>
        public float Pierce { get; set; }

        #endregion

        #region Protected

        protected Transform BulletTransform {
            get { return _trans; }
            set { _trans = value; }
        }

        protected IBulletDamageModifier[] Modifiers { get { return _modifiers; } }

        #endregion

        protected abstract IEnumerator<float> _CheckReachMaxDistance();

        #region Messages

        protected virtual void Awake() {
            _trans = transform;
            _movement = GetComponent<BaseBulletMovement>();
            _tagCheckDistance = GetInstanceID().ToString();

            // Gathered once, so modifier components added after Awake are not seen.
            _modifiers = GetComponents<IBulletDamageModifier>();
        }

        #endregion

        public virtual void Spawn(Transform target, Transform gunPoint) {
            _target = target;
            _gunPoint = gunPoint;

            // A pooled bullet returns with its coroutine paused, so it is resumed rather than
            // starting a second coroutine under the same tag.
            if (Timing.TagExist(_tagCheckDistance)) {
                Timing.ResumeCoroutines(_tagCheckDistance);
            } else {
                Timing.RunCoroutine(_CheckReachMaxDistance(), _tagCheckDistance);
            }
        }

        /// <summary>
        /// Only pauses the check. Subclasses add effects and the return to the pool.
        /// </summary>
        public virtual void Despawn() {
            Timing.PauseCoroutines(_tagCheckDistance);
        }

        protected void SendHitEvent(IBulletHitEventInfo hitInfo) {
            Messenger.Broadcast<IBulletHitEventInfo>(EVENT_BULLET_HIT, hitInfo);
        }
    }
}
