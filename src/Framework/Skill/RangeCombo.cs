/*
 * Fires a bullet for a skill, either at once during casting when no animation or event name is
 * set, or when the caster's Spine animation raises the named event while the skill's animation is
 * playing. Awake resolves the damage dealer and, when pooling, makes sure the prefab carries
 * Bullet2DPooling before warming the pool. Start looks up the event data and subscribes OnAttack,
 * so bullets spawned on cue depend on that lookup. OnCasting records the target and turns toward
 * it. OnExecuting drives the attack animation and its execution flag, and OnExit restores time
 * scale and idle.
 */
using UnityEngine;
using TelraNor.Bullet2D;
using Framework.Character;
using TelraNor.StateMachine;
using TelraNor.Inspector;
using Spine.Unity;
using Spine;
using DarkTonic.MasterAudio;
using Framework.Damage;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class RangeCombo : BaseSkill
    {
        #region properties
        public GameObject BulletPrefab { get { return _bulletPrefab;}}
        #endregion

        #region public
        #endregion
        #region protected
        [SerializeField] private string _animation;
        [SerializeField] private float _waitRespondingDuration = 5f;
        [SerializeField] private Transform _firePoint;
        [SerializeField] private string _eventName;
        [SerializeField] private GameObject _bulletPrefab;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private bool _syncTimeScale;

        [SerializeField] private bool _poolingBullet;
        [SerializeField, HideConditional("_poolingBullet", true)] private int _preAllocation = 5;
        [SerializeField] private string _soundKey;
        [SerializeField] private UnityEvent _onSpawnBullet;

        /// <summary>
        /// Resolved once in Start; OnAttack compares each incoming event's data against it by
        /// reference.
        /// </summary>
        private EventData _eventData;
        private Actor _target;
        #endregion
        #region unity callback func
        public override void UnityEnable ()
        {
            base.UnityEnable ();
        }
        public override void UnityDisable ()
        {
            base.UnityDisable ();
        }
        public override void UnityAwake()
        {
            base.UnityAwake();
            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
            if (_poolingBullet)
            {
                // The component is added to the prefab itself before warming, so every instance
                // spawned from it already has it.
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
        #endregion
        #region protected func
        protected override void OnCasting()
        {
            base.OnCasting();
            // Without both an animation and an event name there is no cue to wait for, so the
            // bullet fires immediately and execution is cleared on the same cast.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                _onSpawnBullet.Invoke();

                Attack();
                IsExecuting = false;
            }
            _target = Caster.TargetFinder.CurrentTargetEnemy;
            if (Caster.EnableAI && _target != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }
        }
        protected override void OnExit()
        {
            base.OnExit();
            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1;
            }
            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }
        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");
            }

            // IsExecuting is set true only when a non-empty attack animation is the current one
            // and reports complete.
            if (_animation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = true;
            }

            // An AI caster with no enemy in sight stops executing, and this overrides the line
            // above in the same frame.
            if (Caster.EnableAI && !Caster.TargetFinder.HasEnemyInSight)
            {
                IsExecuting = false;
            }
        }
        #endregion
        #region private func
        private void Attack()
        {
            MasterAudio.FireCustomEvent(_soundKey, transform, true);
            Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);
            bullet.EnemyLayer = Caster.EnemyLayerMask;
            bullet.Owner = Caster;
            // A null target is passed when no enemy is tracked.
            bullet.Target = Caster.TargetFinder.CurrentTargetEnemy != null ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform : null;
            if (_damageDealer != null && bullet.DamageDealer != null)
            {
                // Damage settings are copied from the skill's dealer onto the bullet on every
                // spawn, so reused pooled bullets carry the current values.
                bullet.DamageDealer.CopyData(_damageDealer);
            }
            
            bullet.StartBullet();
        }
        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            // The subscription receives every event of the caster's engine, so other events are
            // ignored, and so is this event when a different animation raises it.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
                return;
            _onSpawnBullet.Invoke();
            Attack();
        }
        #endregion
    }
}
