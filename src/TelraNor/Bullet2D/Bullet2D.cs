/*
 * Drives a pooled 2D projectile. It records where it was enabled and signals or despawns once it
 * has travelled MaxDistance. On trigger contact with objects on the enemy layer it broadcasts
 * attack messages, asks the DamageDealer to apply damage, spawns a hit effect and raises hit
 * events. Movement lives in a separate BaseBulletMovement component on the same object, which
 * StartBullet enables and starts; movement components read Target, TargetPosition and Owner at
 * that moment, so callers set those first. Per-flight state is cleared in OnEnable and Reset so a
 * reused instance starts fresh, and subclasses react to damaging hits through OnImpact.
 */
using TelraNor.EventSystem;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using TelraNor.Pooling;
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class Bullet2D : MonoBehaviour
    {
        [SerializeField] 
        private bool _dealDamageOnContact = true;
        
        [SerializeField] 
        private bool _destroyOnImpact = true;

        [SerializeField] 
        private bool _destroyOnMaximumDistance = true;        
        
        [SerializeField]
        private GameObject _impactEffect;

        [SerializeField] 
        private GameObject _lastHitEffect;

        [SerializeField]
        private GameObject _critHitEffect;
        
        /// <summary>
        /// Maximum number of enemy colliders handled per flight; later contacts are ignored. With
        /// _destroyOnImpact off, a value of 3 lets the bullet pass through three enemies.
        /// </summary>
        [SerializeField] 
        private int _targetNumber = 1;

        [SerializeField] 
        private DamageDealer _damageDealer;
        
        [SerializeField]
        private LayerMask _enemyLayer;

        [SerializeField] 
        private float _maxDistance;

        /// <summary>
        /// When set, a contact counts only if the other object's pivot lies inside this bullet's
        /// own Collider2D; with no Collider2D every contact is rejected.
        /// </summary>
        [SerializeField] 
        private bool _requireInsideCollider;

        /// <summary>
        /// Largest allowed vertical gap between this bullet and the other object's pivot; zero or
        /// less turns the check off.
        /// </summary>
        [SerializeField] 
        private float _maxOffsetY;

        [SerializeField] 
        private UnityEvent _onStartBullet;

        [SerializeField] 
        private UnityEvent _maxDistanceEvent;

        [SerializeField] 
        private UnityEvent _hitEvent;

        private Transform _trans;
        /// <summary>
        /// Enemy contacts counted this flight, compared against _targetNumber and cleared in
        /// OnEnable and Reset.
        /// </summary>
        private int _targetCount;
        private int _sourceSkillId;
        private Actor _owner;
        private Vector3 _startingPosition = Vector3.zero;
        private BaseBulletMovement _movement;
        private Collider2D _col;

        public Transform CachedTransform
        {
            get { return _trans; }
        }

        public LayerMask EnemyLayer
        {
            get { return _enemyLayer; }
            set { _enemyLayer = value; }
        }

        public Bound2D MovementBound { get; set; }

        public float MaxDistance
        {
            get { return _maxDistance; }
            set { _maxDistance = value; }
        }

        public bool ReachMaxDistance { get; set; }

        public int SourceSkillId
        {
            get { return _sourceSkillId; }
            set { _sourceSkillId = value; }
        }

        public Transform Target { get; set; }

        public Vector3 TargetPosition { get; set; }

        public delegate void HitTargetDelegate(Actor target);

        public event HitTargetDelegate OnHitTarget;

        public bool DestroyOnMaximumDistance
        {
            get { return _destroyOnMaximumDistance; }
            set { _destroyOnMaximumDistance = value; }
        }

        public bool DestroyOnImpact
        {
            get { return _destroyOnImpact; }
            set { _destroyOnImpact = value; }
        }

        public DamageDealer DamageDealer
        {
            get { return _damageDealer; }
            set { _damageDealer = value; }
        }

        public Vector3 StartingPosition
        {
            get { return _startingPosition; }
        }

        public AttributeGroup Attributes { get; set; }

        public BaseBulletMovement Movement
        {
            get { return _movement; }
        }

        /// <summary>
        /// The setter also pushes the owner into the current DamageDealer. A dealer assigned later
        /// through DamageDealer does not receive it, so set DamageDealer before Owner.
        /// </summary>
        public Actor Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                if (_damageDealer != null)
                    _damageDealer.Owner = value;
            }
        }

        public UnityEvent StartEvent
        {
            get { return _onStartBullet; }
        }

        public UnityEvent MaxDistanceEvent
        {
            get { return _maxDistanceEvent; }
        }

        public UnityEvent HitEvent
        {
            get { return _hitEvent; }
        }

        /// <summary>
        /// Runs on every activation, including each pooled spawn, so the distance measurement
        /// restarts from wherever the object is when enabled. Depends on Awake having cached
        /// _trans, which Unity runs before the first OnEnable.
        /// </summary>
        protected virtual void OnEnable()
        {           
            _targetCount = 0;
            _startingPosition = _trans.position;
            ReachMaxDistance = false;
        }

        protected virtual void OnDisable()
        {          
           
        }

        protected virtual void Awake()
        {
            _trans = this.transform;
            _movement = GetComponent<BaseBulletMovement>();
            _col = GetComponent<Collider2D>();

            if (_damageDealer == null)
                _damageDealer = GetComponent<DamageDealer>();
        }

        /// <summary>
        /// Compares squared distances to avoid a square root: with _maxDistance 10 the threshold is
        /// 100, so a bullet 6 right and 8 up from its start (36 + 64 = 100) triggers.
        /// ReachMaxDistance latches, so the event, effect and despawn happen once per flight. A
        /// _maxDistance of 0 triggers on the next frame, which FixedTargetMovement uses to end its
        /// flight on arrival.
        /// </summary>
        protected virtual void Update()
        {           
            if (!ReachMaxDistance)
            {
                float sqrMagDistance = Vector3.SqrMagnitude(_trans.position - _startingPosition);
                if (sqrMagDistance >= _maxDistance * _maxDistance)
                {
                    ReachMaxDistance = true;

                    _maxDistanceEvent.Invoke();

                    if (_impactEffect != null)
                    {
                        PoolFactory.Spawn(_impactEffect, _trans.position,
                            Quaternion.identity);
                    }

                    if (_destroyOnMaximumDistance)
                        PoolFactory.Despawn(this.gameObject);
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // The other object's transform position, not the contact point, is used by both
            // filters below.
            var hitPos = collider.transform.position;
            if (_requireInsideCollider)
            {
                if (_col == null || !_col.OverlapPoint(hitPos))
                    return;
            }

            if (_maxOffsetY > 0f)
            {
                if (Mathf.Abs(hitPos.y - _trans.position.y) > _maxOffsetY)
                    return;
            }

            if (_enemyLayer.Contains(collider.gameObject)
                && _targetCount < _targetNumber)
            {
                // Broadcast for every enemy-layer contact within the cap, before it is known
                // whether the object is an Actor.
                Messenger.Broadcast("tryattack", Owner, collider.gameObject, SourceSkillId);

                // Counted before the Actor check, so an enemy-layer object without an Actor still
                // uses up one allowed target, and the early return skips hit events and despawn.
                _targetCount++;
                Actor target = collider.GetComponent<Actor>();
                if (target == null)
                    return;

                int hitter = collider.gameObject.GetInstanceID();
                if (_dealDamageOnContact)
                {
                    if (_damageDealer != null)
                    {
                        bool isLastHit = false;
                        bool isCriticalHit = false;

                        bool deal = _damageDealer.DealDamage(Owner, target, _sourceSkillId, out isLastHit, out isCriticalHit);

                        // Hit messages and effects follow only when the dealer reports damage was
                        // dealt. A critical hit takes priority over a last hit, and the plain
                        // impact effect is used otherwise.
                        if (deal)
                        {
                            Messenger.Broadcast("hit", Owner, hitter, _sourceSkillId);
                            Messenger.Broadcast("hittag", Owner, target, _sourceSkillId);

                            // Subclass hook run before the effects; StickyBullet2D attaches itself
                            // to the target here.
                            OnImpact(target);

                            if (isCriticalHit)
                            {
                                if (_critHitEffect != null)
                                {
                                    PoolFactory.Spawn(_critHitEffect, _trans.position,
                                        Quaternion.identity);
                                }
                            }
                            else if (isLastHit)
                            {
                                if (_lastHitEffect != null)
                                {
                                    PoolFactory.Spawn(_lastHitEffect, _trans.position,
                                        Quaternion.identity);
                                }
                            }
                            else
                            {
                                if (_impactEffect != null)
                                {
                                    PoolFactory.Spawn(_impactEffect, _trans.position,
                                        Quaternion.identity);
                                }
                            }
                        }
                    }
                }
                
                // Fired for every Actor contact within the cap, whether or not damage was enabled
                // or dealt.
                _hitEvent.Invoke();
                if (OnHitTarget != null)
                    OnHitTarget(target);
            
                // Despawns on the first Actor hit regardless of _targetNumber; hitting several
                // targets needs this off.
                if (_destroyOnImpact)
                {
                    PoolFactory.Despawn(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Invokes the start event before enabling movement. Movement components capture Target,
        /// TargetPosition and Owner inside StartMovement, so those must already be set.
        /// </summary>
        public virtual void StartBullet()
        {
            _onStartBullet.Invoke();
            if (_movement != null)
            {
                _movement.enabled = true;
                _movement.StartMovement();
            }
        }

        /// <summary>
        /// Called only after the DamageDealer reports damage was dealt; empty here.
        /// </summary>
        protected virtual void OnImpact(Actor target)
        {
            
        }

        /// <summary>
        /// Clears per-flight state and the aim, leaving _startingPosition to OnEnable.
        /// Bullet2DPooling calls it on spawn and StickyBullet2D on disable.
        /// </summary>
        public virtual void Reset()
        {
            _targetCount = 0;
            ReachMaxDistance = false;
            Target = null;
            TargetPosition = Vector3.zero;

            if (_movement != null)
                _movement.Reset();
        }
    }
}
