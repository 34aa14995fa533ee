/*
 * Fires bullets from one fire point toward random points. With _global, each target is a random
 * point inside the caster's movement bound. Otherwise, each target is a random point within
 * _radius of the caster, flattened to z = 0 and passed through MathUtils.Bound2D with that bound.
 * Firing happens once in Begin when the animation or event name is empty, and otherwise on each
 * matching Spine event during the animation. Run completes when the animation ends, when an AI
 * caster loses sight of enemies, or when a player caster leaves ActorCastSkillState.
 */
using DarkTonic.MasterAudio;
using Framework.Character;
using Framework.Damage;
using TelraNor.Bullet2D;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class RangeRandomPosition : SkillTask
    {
        [SerializeField] private string _animation;
        [SerializeField] private Transform _firePoint;
        [SerializeField] private string _eventName;
        [SerializeField] private GameObject _bulletPrefab;
        [SerializeField] private DamageDealer _damageDealer;
        /// <summary>
        /// Each attack spawns this many bullets, each with its own random target but all from the
        /// same fire point.
        /// </summary>
        [SerializeField] [Range(1, 10)] private int _bulletPerAttack = 1;
        /// <summary>
        /// Radius of the random offset around the caster, read only when _global is off.
        /// </summary>
        [SerializeField] [HideConditional("_global", false)] private float _radius;
        [SerializeField] private bool _syncTimeScale;
        [SerializeField] private bool _poolingBullet;
        /// <summary>
        /// Chooses between targets anywhere in the movement bound and targets near the caster.
        /// </summary>
        [SerializeField] private bool _global = true;
        [SerializeField] private string _soundKey;
        [SerializeField] private UnityEvent _onSpawnBullet;

        [SerializeField] [HideConditional("_poolingBullet", true)]
        private int _preAllocation = 5;

        public GameObject BulletPrefab {
            get {
                return _bulletPrefab;
            }
        }

        Spine.EventData _eventData;

        public override void UnityAwake()
        {
            base.UnityAwake();

            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }

            if (_poolingBullet)
            {
                if (_bulletPrefab.GetComponent<Bullet2DPooling>() == null)
                {
                    _bulletPrefab.AddComponent<Bullet2DPooling>();
                }

                PoolFactory.WarmPool(_bulletPrefab, _preAllocation);
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();

            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }
        }

        public override void Begin()
        {
            base.Begin();

            // If either name is missing, the task fires once and completes. There is no return, so
            // an AI caster still turns toward its target afterwards.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                _onSpawnBullet.Invoke();

                Attack();

                IsCompleted = true;
            }
            if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }
        }

        public override void End()
        {
            base.End();

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1f;
            }

            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Run()
        {
            base.Run();

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");
            }

            if (_animation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsCompleted = true;
            }

            if (Caster.EnableAI)
            {
                if (!Caster.TargetFinder.HasEnemyInSight)
                {
                    IsCompleted = true;
                }
            }
            else
            {
                // A player cast ends as soon as the caster is no longer in ActorCastSkillState.
                if (!Caster.IsCurrentState<ActorCastSkillState>())
                {
                    IsCompleted = true;
                }
            }
        }

        void Attack()
        {
            MasterAudio.FireCustomEvent(_soundKey, transform, true);

            for (int i = 0; i < _bulletPerAttack; i++)
            {
                Vector3 b;

                if (_global)
                {
                    b = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                }
                else
                {
                    // The offset comes from a unit sphere scaled by _radius, so with radius 2 it
                    // is at most 2 units long. Zeroing z keeps the point on the 2D plane, which
                    // can shorten the offset further.
                    Vector3 a = Caster.CachedTransform.position + Random.insideUnitSphere * _radius;
                    a.z = 0f;

                    b = MathUtils.Bound2D(a, Caster.MovementEngine.MovementBound, 0f, 0f, 0f, 0f);
                }

                // Every bullet starts at the fire point; only TargetPosition differs, and Target
                // is not set.
                Bullet2D    bullet      = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);
                bullet.EnemyLayer       = Caster.EnemyLayerMask;
                bullet.Owner            = Caster;
                bullet.TargetPosition   = b;

                // Without a Skill, SourceSkillId is not assigned.
                if (Skill != null)
                {
                    bullet.SourceSkillId = Skill.Id;
                }

                if (_damageDealer != null && bullet.DamageDealer != null)
                {
                    bullet.DamageDealer.CopyData(_damageDealer);
                }

                bullet.StartBullet();
            }
        }

        /// <summary>
        /// Each matching event during the animation fires a full volley of _bulletPerAttack
        /// bullets.
        /// </summary>
        void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (IsRunning == false || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }

            _onSpawnBullet.Invoke();

            Attack();
        }
    }
}
