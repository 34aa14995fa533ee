/*
 * Runs a melee combo whose hits are timed by Spine animation events rather than by frame counts.
 * UnityStart subscribes three handlers to the caster's animation engine. The attack event sweeps a
 * circle cast in front of the caster and deals damage, the "move" event nudges the caster forward,
 * and the "chuyen" event decides whether to advance to the next entry in _animations or finish.
 * Meanwhile Run collects combo intent, cancels on a reversed joystick and completes when the final
 * animation ends. AI casters continue only while their swings connect; players continue only while
 * holding the attack button.
 */
using DarkTonic.MasterAudio;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using TelraNor.Util;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class MeleeTask : SkillTask
    {
        /// <summary>
        /// Set when the combo should stop after the current animation; Run turns it into completion
        /// once that animation ends.
        /// </summary>
        private bool _endCombo;

        private string _currentAnimation;

        private int _currentAnimationIndex;

        /// <summary>
        /// _canCheckingCombo opens after each Attack and lets Run set _canCombo; NextComboAttack
        /// clears both flags when the next step begins.
        /// </summary>
        private bool _canCombo;

        private bool _canCheckingCombo;

        [SerializeField]
        private GameObject _hitEffect;

        [SerializeField]
        private GameObject _lastHitEffect;

        [SerializeField]
        private GameObject _critHitEffect;

        [SerializeField]
        private string[] _animations;

        [SerializeField]
        [Range(0f, 10f)]
        private float _hitRange;

        [SerializeField]
        [Range(0f, 10f)]
        private float _hitRadius = 0.3f;

        [SerializeField]
        [Range(0f, 3f)]
        private float _moveForwardDistance = 0.1f;

        [SerializeField]
        private string _eventName;

        /// <summary>
        /// Also the size of _hits, so it caps how many colliders one swing can strike.
        /// </summary>
        [SerializeField]
        private int _targetNumber = 1;

        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private bool _syncTimeScale;

        [SerializeField]
        private UnityEvent _onAttack;

        [SerializeField]
        private UnityEvent _onHit;

        private RaycastHit2D[] _hits;

        private EventData _attackEventData;

        private EventData _moveEventData;

        private EventData _comboEventData;

        public override void UnityAwake()
        {
            base.UnityAwake();
            // Allocated once so every swing reuses this buffer for the circle cast.
            _hits = new RaycastHit2D[_targetNumber];
            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();
            _attackEventData = base.Caster.AnimationEngine.FindEvent(_eventName);
            _moveEventData = base.Caster.AnimationEngine.FindEvent("move");
            _comboEventData = base.Caster.AnimationEngine.FindEvent("chuyen");
            // Events the skeleton lacks stay null, and their handlers are then not subscribed.
            if (_attackEventData != null)
            {
                base.Caster.AnimationEngine.SubcribeEvent((Spine.AnimationState.TrackEntryEventDelegate)OnAttack);
            }
            if (_moveEventData != null)
            {
                base.Caster.AnimationEngine.SubcribeEvent((Spine.AnimationState.TrackEntryEventDelegate)OnMove);
            }
            if (_comboEventData != null)
            {
                base.Caster.AnimationEngine.SubcribeEvent((Spine.AnimationState.TrackEntryEventDelegate)OnCombo);
            }
        }

        public override void Begin()
        {
            base.Begin();
            // With animations, the combo resets to its first step and is driven by events and Run;
            // without them, one Attack is made at once and the task completes in this call.
            if (_animations != null && _animations.Length > 0)
            {
                _endCombo = false;
                _canCombo = false;
                _canCheckingCombo = false;
                _currentAnimationIndex = 0;
                _currentAnimation = _animations[_currentAnimationIndex];
                // The caster stops moving for the swing; AI casters also turn toward their current
                // target first.
                base.Caster.MovementEngine.IsMoving = false;
                if (base.Caster.EnableAI && base.Caster.TargetFinder.CurrentTargetEnemy != null)
                {
                    base.Caster.MovementEngine.LookAt(base.Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
                }
            }
            else
            {
                if (base.Caster.EnableAI && base.Caster.TargetFinder.CurrentTargetEnemy != null)
                {
                    base.Caster.MovementEngine.LookAt(base.Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
                }
                Attack();
                base.IsCompleted = true;
            }
        }

        public override void End()
        {
            base.End();
            // Returns to the looping run animation when the joystick is in use, otherwise to idle.
            if (base.Caster.PlayerInput.IsUsingJoystick)
            {
                base.Caster.AnimationEngine.ChangeAnimation("run", true);
            }
            else
            {
                base.Caster.AnimationEngine.ChangeAnimation("idle", true);
            }
            // TimeScale is reset here and in Interrupt because Run may have changed it from the
            // scale_atk attribute.
            if (_syncTimeScale)
            {
                base.Caster.AnimationEngine.TimeScale = 1f;
            }
        }

        public override void Interrupt()
        {
            base.Interrupt();
            if (_syncTimeScale)
            {
                base.Caster.AnimationEngine.TimeScale = 1f;
            }
        }

        public override void Run()
        {
            base.Run();
            IAnimationEngine animationEngine = base.Caster.AnimationEngine;
            if (_syncTimeScale)
            {
                // Read every frame, so a change to the scale_atk attribute affects the swing
                // already playing.
                animationEngine.TimeScale = base.Caster.Attribute.GetAttributeValue("scale_atk");
            }
            IPlayerInput playerInput = base.Caster.PlayerInput;
            IMovementEngine movementEngine = base.Caster.MovementEngine;
            // For the player's basic attack (skill id -1), pushing the joystick against the facing
            // cancels the combo; for example, joystick x -0.8 with facing x 1 gives -0.8, which is
            // below zero.
            if (base.Skill.Id == -1 && !(bool)base.Caster.EnableAI && playerInput.JoystickDirection.x * movementEngine.CurrentDirection.x < 0f)
            {
                base.IsCompleted = true;
            }
            else
            {
                // Combo intent is only sampled after the current step has attacked; AI casters
                // always continue, the player only while the attack button is held.
                if (_canCheckingCombo)
                {
                    if ((bool)base.Caster.EnableAI)
                    {
                        _canCombo = true;
                    }
                    else if (playerInput.IsHoldingAttackButton)
                    {
                        _canCombo = true;
                    }
                }
                // Completion is checked only when the current animation is set and has finished
                // playing; advancing to the next step happens only in OnCombo.
                if (_currentAnimation.IsNotEmpty() && animationEngine.EnsureSetAnimation(_currentAnimation, loop: false) && animationEngine.IsCurrentAnimationComplete)
                {
                    // A player's basic attack ends only through _endCombo or OnCombo, so it keeps
                    // cycling; AI casters and other skills also stop after the final animation.
                    if (base.Skill.Id == -1)
                    {
                        if ((bool)base.Caster.EnableAI)
                        {
                            if (_endCombo || _currentAnimationIndex == _animations.Length - 1)
                            {
                                base.IsCompleted = true;
                            }
                        }
                        else if (_endCombo)
                        {
                            base.IsCompleted = true;
                        }
                    }
                    else if (_endCombo || _currentAnimationIndex == _animations.Length - 1)
                    {
                        base.IsCompleted = true;
                    }
                }
            }
        }

        private bool HitNoTarget()
        {
            // RaycastHit2D converts to true only when it holds a collider, so the cleared slots
            // count as misses.
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i])
                {
                    return false;
                }
            }
            return true;
        }

        private void NextComboAttack()
        {
            // AI casters stop at the final animation instead of wrapping; other casters wrap to
            // the first step, e.g. with three animations index 2 advances to 3 and resets to 0.
            if ((bool)base.Caster.EnableAI && _currentAnimationIndex == _animations.Length - 1)
            {
                _endCombo = true;
                return;
            }
            _canCombo = false;
            _canCheckingCombo = false;
            _currentAnimationIndex++;
            if (_currentAnimationIndex >= _animations.Length)
            {
                _currentAnimationIndex = 0;
            }
            _currentAnimation = _animations[_currentAnimationIndex];
            base.Skill.InvokeCastingSkill();
        }

        private void Attack()
        {
            _onAttack.Invoke();
            // Opens the window in which Run records combo intent for this step.
            _canCheckingCombo = true;
            // The audio event name carries the combo step, so step 0 fires HeroAttack0.
            MasterAudio.FireCustomEvent("HeroAttack" + _currentAnimationIndex, base.transform, true);
            Vector3 position = base.Caster.CachedTransform.position;
            position.y += base.Caster.Height / 2f;
            // The cast starts at half the caster's height and _hitRadius ahead of it, so the
            // circle's back edge lines up with the caster's x position.
            position.x = base.Caster.transform.position.x + _hitRadius * base.Caster.MovementEngine.DirectionSign;
            // Sweeping _hitRange - _hitRadius stops the circle's center at _hitRange; for example,
            // range 1.5 and radius 0.3 start the center 0.3 ahead and sweep it 1.2 further.
            float distance = _hitRange - _hitRadius;
            // CircleCastNonAlloc only writes the slots it fills, so clearing first keeps hits from
            // an earlier swing out of the loop below and out of HitNoTarget.
            for (int i = 0; i < _hits.Length; i++)
            {
                _hits[i] = default(RaycastHit2D);
            }
            if (Physics2D.CircleCastNonAlloc(position, _hitRadius, base.Caster.MovementEngine.FacingDirection, _hits, distance, base.Caster.EnemyLayerMask) > 0)
            {
                RaycastHit2D[] hits = _hits;
                foreach (RaycastHit2D raycastHit2D in hits)
                {
                    if ((bool)raycastHit2D)
                    {
                        // tryattack is broadcast for every collider struck, whether or not damage
                        // is then dealt; -999 is sent as the id when the task has no skill.
                        Messenger.Broadcast("tryattack", base.Caster, raycastHit2D.collider.gameObject, (base.Skill != null) ? base.Skill.Id : (-999));
                        Actor componentInChild = raycastHit2D.collider.GetComponent<Actor>();
                        if (componentInChild != null && _damageDealer != null)
                        {
                            bool isLastHit = false;
                            bool isCritHit = false;
                            // Only a successful DealDamage raises the hit events, knockdown and
                            // effects; it also reports whether the blow was the last hit and
                            // whether it was critical.
                            if (_damageDealer.DealDamage(base.Caster, componentInChild, base.Skill.Id, out isLastHit, out isCritHit))
                            {
                                _onHit.Invoke();
                                Messenger.Broadcast("hit", base.Caster, componentInChild.gameObject.GetInstanceID(), (base.Skill != null) ? base.Skill.Id : (-999));
                                Messenger.Broadcast("hittag", base.Caster, componentInChild, (base.Skill != null) ? base.Skill.Id : (-999));
                                Vector3 vector = raycastHit2D.point;
                                // An ordinary hit from the final animation of a multi-step combo
                                // knocks the target down; a critical hit that is not the last hit
                                // knocks down in the branch below.
                                if (!isLastHit && !isCritHit && _animations.Length > 1 && _currentAnimationIndex == _animations.Length - 1)
                                {
                                    componentInChild.StatusEngine.AddStatus(base.Caster.gameObject, base.Caster.gameObject.GetInstanceID(), Constants.PREFAB_STATUS_KNOCKDOWN);
                                }
                                if (isCritHit)
                                {
                                    if (!isLastHit)
                                    {
                                        componentInChild.StatusEngine.AddStatus(base.Caster.gameObject, base.Caster.gameObject.GetInstanceID(), Constants.PREFAB_STATUS_KNOCKDOWN);
                                    }
                                    // The critical effect takes priority over the last-hit effect,
                                    // which takes priority over the normal hit effect, so at most
                                    // one is spawned per target.
                                    if (_critHitEffect != null)
                                    {
                                        GameObject gameObject = PoolFactory.Spawn(_critHitEffect, vector, Quaternion.identity);
                                    }
                                }
                                else if (isLastHit)
                                {
                                    if (_lastHitEffect != null)
                                    {
                                        GameObject gameObject2 = PoolFactory.Spawn(_lastHitEffect, vector, Quaternion.identity);
                                        // The effect faces left when the hit point lies left of
                                        // the cast origin; for example, hit x 2 with origin x 3
                                        // gives -right.
                                        gameObject2.transform.right = ((!(vector.x < position.x)) ? Vector3.right : (-Vector3.right));
                                    }
                                }
                                else if (_hitEffect != null)
                                {
                                    GameObject gameObject3 = PoolFactory.Spawn(_hitEffect, vector, Quaternion.identity);
                                    gameObject3.transform.right = ((!(vector.x < position.x)) ? Vector3.right : (-Vector3.right));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnCombo(TrackEntry trackEntry, Spine.Event e)
        {
            // Each handler receives every event on the caster's animation state, so it acts only
            // while this task runs, for its own event, during the current combo animation.
            if (IsRunning && _comboEventData == e.data && base.Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                // Without combo intent the task ends at this event; with it, an AI continues only
                // if its last swing hit something, while a player always continues.
                if (_canCombo)
                {
                    if ((bool)base.Caster.EnableAI)
                    {
                        if (HitNoTarget())
                        {
                            _endCombo = true;
                        }
                        else
                        {
                            NextComboAttack();
                        }
                    }
                    else
                    {
                        NextComboAttack();
                    }
                }
                else
                {
                    base.IsCompleted = true;
                }
            }
        }

        private void OnMove(TrackEntry trackEntry, Spine.Event e)
        {
            if (IsRunning && _moveEventData == e.data && base.Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                // Steps the caster _moveForwardDistance along its facing over 0.1 seconds.
                Vector3 point = base.Caster.CachedTransform.position + base.Caster.MovementEngine.FacingDirection * _moveForwardDistance;
                base.Caster.MovementEngine.ForceMoveTweening(point, 0.1f, null, true, false, LeanTweenType.linear);
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            if (IsRunning && _attackEventData == e.data && base.Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                // Hits are resolved at the animation's attack event, so damage lands at that
                // moment of the swing.
                Attack();
            }
        }
    }
}
