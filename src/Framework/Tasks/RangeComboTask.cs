/*
 * Runs a ranged combo by playing a list of animations in order, with Spine animation events
 * driving the work. The attack event spawns bullets, the "move" event tweens the caster forward,
 * and the "chuyen" event either advances to the next animation or finishes the task. Begin resets
 * the combo flags and selects the first animation. Run keeps that animation set, records whether a
 * follow-up was requested after the latest hit, and decides completion when the animation
 * finishes. Attack opens the window in which a follow-up can be requested, and OnCombo consumes
 * it; with no animations configured, Begin fires once and completes.
 */
using DarkTonic.MasterAudio;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using TelraNor.Bullet2D;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class RangeComboTask : SkillTask, IBulletNumberChangable, IComboEvent
    {
        /// <summary>
        /// Distance along FacingDirection that OnMove tweens the caster over 0.1 seconds; for
        /// example, facing (1,0,0) with 0.1 moves it 0.1 units right.
        /// </summary>
        [SerializeField] [Range(0f, 3f)] private float _moveForwardDistance = 0.1f;
        /// <summary>
        /// Played in order: the index advances on each chained combo event and wraps to 0 after the
        /// last entry. A null or empty array makes Begin fire a single volley and complete at once.
        /// </summary>
        [SerializeField] private string[] _animations;
        [SerializeField] private Transform _firePoint;
        [SerializeField] private GameObject _bulletPrefab;
        [SerializeField] private string _eventName;
        /// <summary>
        /// Template whose data is copied into each spawned bullet's own DamageDealer. If it is
        /// unassigned, UnityAwake falls back to a DamageDealer on the same GameObject.
        /// </summary>
        [SerializeField] private DamageDealer _damageDealer;
        /// <summary>
        /// When set, Run drives animation speed from the caster's scale_atk attribute every frame,
        /// and End and Interrupt reset it to 1.
        /// </summary>
        [SerializeField] private bool _syncTimeScale;
        /// <summary>
        /// Bullets spawned per Attack, each 0.2 units lower than the previous one; for example, 3
        /// bullets spawn at fire point y, y - 0.2 and y - 0.4.
        /// </summary>
        [SerializeField] [Range(0, 10)] private int _bulletNumber = 1;
        [SerializeField] private string _soundKey;
        [SerializeField] private UnityEvent _endPerComboHit;

        /// <summary>
        /// Each cached event is compared against incoming Spine events, so each handler reacts only
        /// to its own event.
        /// </summary>
        Spine.EventData _attackEventData;
        Spine.EventData _moveEventData;
        Spine.EventData _comboEventData;

        string      _currentAnimation;
        int         _currentAnimationIndex;
        public int  BulletNumber
        {
            get
            {
                return _bulletNumber;
            }
            set
            {
                _bulletNumber = value;
            }
        }

        public UnityEvent EndPerComboHitEvent
        {
            get
            {
                return _endPerComboHit;
            }
        }

        /// <summary>
        /// _canCombo means a follow-up was requested in the current window. _endCombo is set only
        /// when an AI caster hits the combo event on the last animation. _canCheckingCombo is
        /// opened by Attack, so input is sampled only after the current hit has fired.
        /// </summary>
        bool _canCombo;
        bool _endCombo;
        bool _canCheckingCombo;

        public override void UnityAwake()
        {
            base.UnityAwake();

            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();

            _attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
            _moveEventData = Caster.AnimationEngine.FindEvent("move");
            _comboEventData = Caster.AnimationEngine.FindEvent("chuyen");

            // Each handler is subscribed only if its event exists on the skeleton. The handlers
            // receive every event and filter by event data themselves.
            if (_attackEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }

            if (_moveEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnMove);
            }

            if (_comboEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnCombo);
            }
        }

        public override void Begin()
        {
            base.Begin();

            if (_animations != null && _animations.Length > 0)
            {
                _endCombo               = false;
                _canCombo               = false;
                _canCheckingCombo       = false;
                _currentAnimationIndex  = 0;
                _currentAnimation       = _animations[_currentAnimationIndex];
                // Movement is stopped before the first combo animation starts.
                Caster.MovementEngine.IsMoving = false;

                if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
                {
                    Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
                }
            }
            else
            {
                if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
                {
                    Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
                }

                // No animations: fire once right away and finish inside Begin.
                Attack();

                IsCompleted = true;
            }
        }

        public override void End()
        {
            base.End();

            // After the combo, the caster returns to run if the joystick is in use and to idle
            // otherwise.
            if (Caster.PlayerInput.IsUsingJoystick) {
                Caster.AnimationEngine.ChangeAnimation("run", true);
            }
            else {
                Caster.AnimationEngine.ChangeAnimation("idle", true);
            }

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1f;
            }
        }

        public override void Interrupt()
        {
            base.Interrupt();

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1f;
            }
        }

        public override void Run()
        {
            base.Run();

            IAnimationEngine animationEngine    = Caster.AnimationEngine;
            IPlayerInput     playerInput        = Caster.PlayerInput;
            IMovementEngine  movementEngine     = Caster.MovementEngine;

            if (_syncTimeScale)
            {
                animationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");
            }

            // For skill id -1 under player control, a negative product means the joystick points
            // against the current direction. For example, joystick x -0.8 while facing x 1 gives
            // -0.8, so the task ends at once.
            if (Skill.Id == -1 && !Caster.EnableAI)
			{
                if (playerInput.JoystickDirection.x * movementEngine.CurrentDirection.x < 0f)
                {
                    IsCompleted = true;

                    return;
                }
            }

            // AI casters always chain once the window is open; players chain only while holding
            // the attack button. The flag stays set until NextComboAttack clears it.
            if (_canCheckingCombo)
            {
                if (Caster.EnableAI)
                {
                    _canCombo = true;
                }
                else if (playerInput.IsHoldingAttackButton == true)
                {
                    _canCombo = true;
                }
            }

            // Completion is judged only once the current animation is set and has finished
            // playing. For skill -1, a player-controlled caster is ended here only through
            // _endCombo; otherwise it ends through OnCombo or the direction check.
            if (_currentAnimation.IsNotEmpty() && animationEngine.EnsureSetAnimation(_currentAnimation, false) && animationEngine.IsCurrentAnimationComplete)
            {
                if (Skill.Id == -1)
                {
                    if (Caster.EnableAI)
                    {
                        if (_endCombo || _currentAnimationIndex == _animations.Length - 1)
                        {
                            IsCompleted = true;
                        }
                    }
                    else if (_endCombo == true)
                    {
                        IsCompleted = true;
                    }
				}
				else
				{
                    // Other skills end after the last animation finishes, or earlier if _endCombo
                    // is set.
                    if (_endCombo == true || _currentAnimationIndex == _animations.Length - 1)
                    {
                        IsCompleted = true;
                    }
                }
            }
        }

        void NextComboAttack()
        {
            // An AI caster on the last animation does not wrap around. It flags the end instead,
            // so Run completes the task when that animation finishes.
            if (Caster.EnableAI && _currentAnimationIndex == _animations.Length - 1)
            {
                 _endCombo = true;

                return;
			}

            // Both flags are cleared so the next animation must fire its own hit before another
            // follow-up can be requested.
            _canCombo   = false;
            _canCheckingCombo     = false;
            _currentAnimationIndex++;

            // Wrap-around example with 3 animations: index 2 becomes 3, which resets to 0.
            if (_currentAnimationIndex >= _animations.Length)
            {
                _currentAnimationIndex = 0;
            }

            _currentAnimation       = _animations[_currentAnimationIndex];

            Skill.InvokeCastingSkill();
        }

        void OnCombo(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            // Ignores events while the task is idle, events other than this one, and events from
            // an animation other than the current one.
            if (IsRunning == false || _comboEventData != e.data || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                return;
            }

            // If a follow-up was requested, the combo chains; otherwise the combo ends at this
            // event.
            if (_canCombo == true)
            {
                NextComboAttack();
            }
            else
            {
                IsCompleted = true;
		    }
        }

		void OnMove(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			if (IsRunning == false || _moveEventData != e.data || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
			{
				return;
			}

            Vector3 targetPosition = Caster.CachedTransform.position + Caster.MovementEngine.FacingDirection * _moveForwardDistance;

            Caster.MovementEngine.ForceMoveTweening(targetPosition, 0.1f, null, true, false, LeanTweenType.linear);
        }

        void Attack()
        {
            // Opens the follow-up window that Run samples.
            _canCheckingCombo = true;

            MasterAudio.FireCustomEvent(_soundKey, transform, true);

            for (int i = 0; i < _bulletNumber; i++)
            {
                Vector3     spawnPos    = _firePoint.position;
                spawnPos.y              -= i * 0.2f;

                Bullet2D    bullet      = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, spawnPos, _firePoint.rotation);
                bullet.EnemyLayer       = Caster.EnemyLayerMask;
                bullet.Owner            = Caster;

                // The target is read per bullet. With no target, Target is null and TargetPosition
                // is not assigned.
                Actor       target      = Caster.TargetFinder.CurrentTargetEnemy;
                bullet.Target           = target != null ? target.CachedTransform : null;

                if (target != null)
                {
                    bullet.TargetPosition = target.CachedTransform.position;
                }

                bullet.SourceSkillId = Skill.Id;

                // Damage is copied only when both the template and the bullet's DamageDealer
                // exist.
                if (_damageDealer != null && bullet.DamageDealer != null)
                {
                    bullet.DamageDealer.CopyData(_damageDealer);
                }

                // The bullet is started only after owner, layer, target and damage are all
                // assigned.
                bullet.StartBullet();
            }

            // Fires once per Attack, after all of its bullets are spawned.
            _endPerComboHit.Invoke();
        }

        void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (IsRunning == false || _attackEventData != e.data || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                return;
            }

            Attack();
        }
    }
}
