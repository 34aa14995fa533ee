/*
 * Plays a hit reaction. OnHurt listens on the global "hurt" message, keeps only messages carrying
 * this GameObject's instance id, and stores the hit position and flashes the actor. Enter picks
 * "hit1" or "hit2" from the facing, the movement sign and the side of the hit, locks skills,
 * interrupts them and fires the HeroHurt audio event. Execute holds movement frozen until the
 * one-shot animation completes and then returns to the default state. Exit unlocks everything.
 */
using TelraNor.StateMachine;
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Util;
using DarkTonic.MasterAudio;

namespace Framework.Character {
    public class ActorHurtState : State<Actor> {
        private static readonly string[] _hitAnimationNames = new string[] { "hit1", "hit2" };
        private const float KNOCKBACK_DIST = 0.2f;
        
        private string _animation;
        private Vector3 _hitPosition;
        private int _tweenId;
        private bool _beingHit;

        protected override void Awake() {
            base.Awake();
            // Subscribed in Awake and removed in OnDestroy, so messages are received even while
            // this state isn't current.
            Messenger.AddListener<int,Vector3>("hurt", OnHurt);
        }
        
        private void OnDestroy() {
            Messenger.RemoveListener<int,Vector3>("hurt", OnHurt);
        }

        private void OnHurt(int id, Vector3 hitPosition) {
            if(id != gameObject.GetInstanceID())
                return;

            _beingHit = true;
            _hitPosition = hitPosition;
            machine.FlashingWhite();
        }

        public override void Enter() {
            base.Enter();
            machine.SkillEngine.IsLocked = true;
            
            Vector3 source = machine.CachedTransform.position;
            Vector3 knockBack = Vector3.zero;
            // When facing right, "hit1" plays if the hit comes from the side the actor is moving
            // toward (hit at or right of it with DirectionSign 1, or left of it with -1);
            // otherwise "hit2". The knockback points away on the X axis by KNOCKBACK_DIST.
            if(machine.MovementEngine.FacingDirection == Vector3.right) {
                bool isSourceOnRight = _hitPosition.x >= machine.CachedTransform.position.x;
                bool isDirectionOpposite = false;
                if(isSourceOnRight) {
                    if(machine.MovementEngine.DirectionSign == 1.0f) {
                        isDirectionOpposite = true;
                    }
                } else {
                    if(machine.MovementEngine.DirectionSign == -1.0f) {
                        isDirectionOpposite = true;
                    }
                }
                _animation = isDirectionOpposite ? _hitAnimationNames[0] : _hitAnimationNames[1];
                knockBack = (isDirectionOpposite ? -Vector3.right : Vector3.right) * KNOCKBACK_DIST;
            } else {
                // In the other facing, a hit at or left of the actor gives "hit2" with knockback
                // toward +X, and a hit to its right gives "hit1" with knockback toward -X.
                bool isSourceOnRight = _hitPosition.x <= machine.CachedTransform.position.x;
                _animation = isSourceOnRight ? _hitAnimationNames[1] : _hitAnimationNames[0];
                knockBack = (isSourceOnRight ? Vector3.right : -Vector3.right) * KNOCKBACK_DIST;
            }


            source += knockBack;
            
            MasterAudio.FireCustomEvent("HeroHurt",transform,true);
            machine.SkillEngine.InterrupAllSkills();
        }

        public override void Exit() {
            base.Exit();
            // Movement stays blocked if a status tagged BLOCK_MOVEMENT is active, so leaving the
            // hurt state does not cancel a status-imposed freeze.
            if(!machine.StatusEngine.HasStatusWithTag(Status.StatusTag.BLOCK_MOVEMENT)) {
                machine.MovementEngine.BlockMovement = false;
            }
            machine.SkillEngine.IsLocked = false;
            machine.IsHurt = false;
            LeanTween.cancel(_tweenId);
            // The white fading amount goes back to zero so no flash tint remains after the state
            // ends.
            machine.AnimationEngine.SetWhiteFadingAmount(0.0f);
            _beingHit = false;
        }

        public override void Execute() {
            base.Execute();
            
            // Reapplied every frame so other code cannot restart movement while the reaction
            // plays.
            machine.MovementEngine.IsMoving = false;
            machine.MovementEngine.BlockMovement = true;

            // The state ends only after the animation is confirmed set and has finished; with
            // looping false it completes once.
            if(machine.AnimationEngine.ForceEnsureSetAnimation(_animation, false)) {
                if(machine.AnimationEngine.IsCurrentAnimationComplete) {
                    machine.IsHurt = false;
                    machine.BackToDefaultState();
                }
            }
        }
    }
}
