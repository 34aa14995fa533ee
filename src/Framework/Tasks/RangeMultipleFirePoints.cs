/*
 * Fires one bullet from each fire point at the same moment. Firing happens immediately in Begin
 * when the animation or event name is empty, and otherwise each time the named Spine event fires
 * during the configured animation. Each bullet receives the caster's enemy layer, current target,
 * movement bound, skill id and a copy of the damage template. Run keeps the animation playing and
 * completes when it ends, and an AI caster also completes as soon as no enemy is in sight. With
 * pooling enabled, UnityAwake makes sure the prefab carries a pooling component and pre-warms the
 * pool.
 */
using DarkTonic.MasterAudio;
using Framework.Character;
using Framework.Damage;
using TelraNor.Bullet2D;
using TelraNor.Inspector;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class RangeMultipleFirePoints : SkillTask
    {
        [SerializeField] private string _animation;
        /// <summary>
        /// Each attack spawns exactly one bullet per transform; an empty array spawns none but
        /// still plays the sound.
        /// </summary>
        [SerializeField] private Transform[] _firePoints;
        [SerializeField] private string _eventName;
        [SerializeField] private GameObject _bulletPrefab;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private bool _syncTimeScale;
        [SerializeField] private bool _poolingBullet;
        [SerializeField] private string _soundKey;
        [SerializeField] private UnityEvent _onSpawnBullet;

        /// <summary>
        /// Number of instances pre-spawned into the pool, used only when pooling is enabled.
        /// </summary>
        [SerializeField] [HideConditional("_poolingBullet", true)]
        private int _preAllocation = 5;

        public GameObject BulletPrefab
        {
            get
            {
                return _bulletPrefab;
            }
        }

        private Spine.EventData _eventData;

        public override void UnityAwake()
        {
            base.UnityAwake();

            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }

            // Bullet2DPooling is added to the referenced prefab if it is missing, then
            // _preAllocation instances are warmed before the first attack.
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

            // Subscription happens whenever a name is set, even if FindEvent returns nothing;
            // OnAttack's data comparison does the filtering.
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }
        }

        public override void Begin()
        {
            base.Begin();

            // If either name is missing, the task fires at once and completes. There is no return,
            // so an AI caster still turns toward its target afterwards, after the bullets are
            // already spawned.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                _onSpawnBullet.Invoke();

                Attack();

                IsCompleted = true;
            }

            if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null) {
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

            // End always returns the caster to idle, whatever is on the joystick.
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

            // AI casters stop as soon as their target finder sees no enemy, even mid-animation.
            if (Caster.EnableAI)
            {
                if (!Caster.TargetFinder.HasEnemyInSight)
                {
                    IsCompleted = true;
                }
            }
        }

        void Attack()
        {
            MasterAudio.FireCustomEvent(_soundKey, transform, true);

            foreach (Transform t in _firePoints)
            {
                Bullet2D    bullet      = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, t.position, t.rotation);
                bullet.EnemyLayer       = Caster.EnemyLayerMask;
                bullet.Owner            = Caster;
                bullet.Target
                    = Caster.TargetFinder.CurrentTargetEnemy != null ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform : null;

                // When the task has no Skill, the source id is set to -999.
                bullet.SourceSkillId    = Skill != null ? Skill.Id : -999;
                bullet.MovementBound    = Caster.MovementEngine.MovementBound;

                if (_damageDealer != null && bullet.DamageDealer != null)
                {
                    bullet.DamageDealer.CopyData(_damageDealer);
                }

                bullet.StartBullet();
            }
        }

        void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            // Reacts only while running, only to its own event, and only during its own animation.
            if (IsRunning == false || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }

            _onSpawnBullet.Invoke();

            Attack();
        }
    }
}
