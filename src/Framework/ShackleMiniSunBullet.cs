/*
 * Implements a shackle bullet that can spawn surface actors where enemies it has damaged die while
 * shackled. Each area-damage hit records its target in a set. A global "acdie" death message is
 * checked against that set and against the Shackle status, and a chance roll decides each spawn,
 * up to _maxSpawnNumber per run. Impact hides the renderer and starts a timer, and the bullet
 * returns to the pool after _duration seconds. StartBullet resets the counters and the set so a
 * pooled bullet can be reused.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraNor.Util;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;

using Framework.Character;
using Framework.Skill;
using Framework.Tasks;
using Framework.Status;
using Framework.Damage;

namespace Framework
{
    /// <summary>
    /// Shackle bullet has a small chance to spawn a miny sun
    /// </summary>
    public class ShackleMiniSunBullet : Bullet2D
    {
        [SerializeField]
        private Renderer _renderer;

        [SerializeField]
        private AreaDamageTask _areaDamage;

        [SerializeField]
        private GameObject _surfacePrefab;

        [SerializeField, Range(1, 10)]
        private int _maxSpawnNumber = 1;

        [SerializeField, Range(0f, 1f)]
        private float _chance;

        [SerializeField, Range(0f, 10f)]
        private float _duration;

        /// <summary>
        /// This counts the surface spawns in the current run and is capped by _maxSpawnNumber.
        /// </summary>
        private int _count;
        private bool _startTimer;
        private float _timer;

        /// <summary>
        /// The set holds every actor this bullet has damaged in the current run, so deaths from
        /// other sources are ignored.
        /// </summary>
        private HashSet<Actor> _targetLookup;

        /// <summary>
        /// Subscriptions are added on enable and removed on disable in matching pairs, so a pooled,
        /// inactive bullet does not react to deaths.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _areaDamage.OnDealDamage += OnDamage;

            Messenger.AddListener<Actor>("acdie", OnActorDie);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _areaDamage.OnDealDamage -= OnDamage;

            Messenger.RemoveListener<Actor>("acdie", OnActorDie);
        }

        protected override void Awake()
        {
            base.Awake();
            // The bullet is kept alive after impact so it can keep listening for deaths until the
            // timer despawns it.
            DestroyOnImpact = false;
            _targetLookup = new HashSet<Actor>();
        }

        public override void StartBullet()
        {
            base.StartBullet();
            _startTimer = false;
            _renderer.enabled = true;
            _count = 0;
            _timer = 0f;
            _targetLookup.Clear();
        }

        protected override void OnImpact(Actor target)
        {
            base.OnImpact(target);
            _renderer.enabled = false;
            _startTimer = true;
        }

        private void OnDamage(Actor target)
        {
            _targetLookup.Add(target);
        }

        private void OnActorDie(Actor actor)
        {
            if (!_targetLookup.Contains(actor))
                return;

            if (!actor.StatusEngine.HasStatus<Shackle>())
                return;

            // With a 0.25 chance and a cap of 1, at most one of the qualifying deaths spawns a
            // surface, with each such death rolling independently until one succeeds.
            if (_count < _maxSpawnNumber && MathUtils.RandomBoolean(_chance))
            {
                _count++;
                Actor actorTemp = PoolFactory.Spawn<Actor>(_surfacePrefab, actor.CachedTransform.position, Quaternion.identity);
                // The spawned actor inherits this bullet's enemy layer so it targets the same
                // side.
                if(actorTemp != null)
					actorTemp.EnemyLayerMask = EnemyLayer;
            }
        }
        protected override void Update()
        {
            base.Update();

            if (_startTimer)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    PoolFactory.Despawn(gameObject);
                }
            }
        }
    }
}
