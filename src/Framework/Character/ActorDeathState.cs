/*
 * State that handles an actor's death. On entering it announces the death, removes the actor from
 * the enemy list and the global target finder, and plays a sound. It then zeroes health and locks
 * movement, input, skills, status and the collider. Execute plays a death animation; when
 * despawning is on, it hands the object to the pool once that animation completes. The animation
 * name comes from the inspector, from the killby message choosing among the found die animations,
 * or from the first one found.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Pooling;
using TelraNor.Util;
using DarkTonic.MasterAudio;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorDeathState : State<Actor>
    {
        [SerializeField, ComplexHeader("Can leave this field empty to use auto find death animation", Style.Line, Alignment.Left, ColorEnum.White, ColorEnum.Blue)]
        private string _animation;
        [SerializeField] private bool _despawnOnDeath = true;
        private List<string> _dieAnimationNames;
        private bool _fireEvent;

        #region Properties
        public bool DespawnOnDeath { get { return _despawnOnDeath; } set { _despawnOnDeath = value; } }
        public string AnimationName { get { return _animation; } set { _animation = value; } }
        public bool IgnoreDeathAnimation { get; set; }
        #endregion
        #region Unity's Method
        protected override void Awake() {
            base.Awake();
            // Subscribed in Awake and removed only in OnDestroy, so the listener stays while the
            // object is disabled.
            Messenger.AddListener<Actor, Actor, int>("killby", OnGetKilled);
        }
        private void OnDestroy() {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnGetKilled);
        }
        #endregion
        #region StateMachine
        public override void Initialize() {
            base.Initialize();
            // Candidates are gathered only when no name is set; any animation whose name contains
            // die qualifies.
            if (!_animation.IsNotEmpty()) {
                _dieAnimationNames = machine.AnimationEngine.GetAnimationNamesContainString("die");
            }
        }
        public override void Enter() {
            base.Enter();
            Messenger.Broadcast<Actor>("acdie", machine);
            if (machine.TeamId == 1) {
                GameManager.AllEnemies.Remove(gameObject);
            }
            SingletonMonoBehaviour<GlobalTargetFinder>.Instance.Remove(machine.TeamId, machine);
            MasterAudio.FireCustomEvent("HeroDead", transform, true);
            machine.SetActiveHealthBar(false);

            machine.Die = true;
            machine.IsHurt = false;
            _fireEvent = false;
            // An empty name falls back to the first candidate.
            if (!_animation.IsNotEmpty() && _dieAnimationNames != null && _dieAnimationNames.Count > 0) {
                _animation = _dieAnimationNames[0];
            }
            if (machine.Health != null) {
                machine.Health.CurrentHealth = 0;
            }

            // These are the locks that Actor.Reset lifts again.
            machine.AnimationEngine.Lock = true;
            machine.MovementEngine.IsMoving = false;
            machine.MovementEngine.BlockMovement = true;
            machine.SetActiveCollider(false);
            machine.PlayerInput.Lock = true;
            machine.SkillEngine.InterrupAllSkills();
            machine.SkillEngine.IsLocked = true;
            machine.SkillEngine.ResetAllSkills();
            machine.StatusEngine.IsLocked = true;
            machine.StatusEngine.ClearAllStatus(false);
        }
        public override void Execute() {
            base.Execute();
            if (!IgnoreDeathAnimation && _animation.IsNotEmpty()) {
                // The animation must be reported as set before its completion is checked.
                // _fireEvent keeps the despawn to a single call.
                if (machine.AnimationEngine.ForceEnsureSetAnimation(_animation, false)) {
                    if (_despawnOnDeath && !_fireEvent && machine.AnimationEngine.IsCurrentAnimationComplete) {
                        InvokeDeathEvent();
                    }
                }
            } else if (_despawnOnDeath) {
                InvokeDeathEvent();
            }
        }
        #endregion
        #region Death
        private void InvokeDeathEvent() {
            _fireEvent = true;
            Messenger.Broadcast("endieanim", gameObject.GetInstanceID());
            var bound = machine.MovementEngine.MovementBound;
            // The point handed to the pool is the right edge of the movement bound, at the bound's
            // center height.
            var pos = new Vector3(bound.XHigh, bound.Center.y, 0);
            PoolFactory.DespawnMovingAway(gameObject, pos);
        }
        private void OnGetKilled(Actor target, Actor attacker, int sourceSkillId) {
            // Every death state hears the message, so each one ignores kills of other actors.
            if (target == null || target != machine || _dieAnimationNames == null) {
                return;
            }
            if (_dieAnimationNames.Count > 1) {
                // With two or more candidates, index 0 is used when there is an attacker and
                // IsInFrontOf is true, meaning the two face different ways. Otherwise index 1 is
                // used, as for two actors facing the same way.
                var animateIndex = (attacker != null && target.IsInFrontOf(attacker)) ? 0 : 1;
                _animation = _dieAnimationNames[animateIndex];
            } else if (_dieAnimationNames.Count == 1) {
                _animation = _dieAnimationNames[0];
            }
        }
        #endregion
    }
}
