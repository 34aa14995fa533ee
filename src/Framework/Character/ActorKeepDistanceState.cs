/*
 * Keeps the actor away from the nearest enemy in sight. The AI asks FindPotentialThreat for the
 * nearest enemy, stores it in CurrentThreat and enters this state when that enemy is closer than
 * Distance. Each frame the actor runs directly away from the threat (inside its movement bound)
 * until it is at Distance again or the threat is gone, then returns to its default state. Leaving
 * the state starts a cooldown during which IsCooldowning is true and the AI does not come back.
 */
using System.Collections.Generic;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character {
    public class ActorKeepDistanceState : State<Actor> {
        [SerializeField]
        [Range(0f, 20f)]
        private float _distance = 3f;

        [SerializeField]
        [Range(0f, 10f)]
        private float _cooldown = 2f;

        [SerializeField]
        private string _runAnimation = "run";

        [SerializeField]
        private string _idleAnimation = "idle";

        private bool _isCooldown;
        private float _cooldownTimer;

        public Actor CurrentThreat { get; set; }

        public float Distance {
            get { return _distance; }
        }

        public bool IsCooldowning {
            get { return _isCooldown; }
        }

        /// <summary>
        /// The nearest living enemy in sight, or null when none is in sight.
        /// </summary>
        public Actor FindPotentialThreat() {
            Actor nearest = null;
            float best = float.MaxValue;
            List<Actor> enemies = machine.TargetFinder.InSightEnemy;
            for (int i = 0; i < enemies.Count; i++) {
                Actor enemy = enemies[i];
                if (enemy == null || enemy.Die) {
                    continue;
                }
                float d = Vector3.SqrMagnitude(enemy.CachedTransform.position - machine.CachedTransform.position);
                if (d < best) {
                    best = d;
                    nearest = enemy;
                }
            }
            return nearest;
        }

        public override void Enter() {
            base.Enter();
            if (CurrentThreat == null) {
                CurrentThreat = FindPotentialThreat();
            }
            machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
        }

        public override void Execute() {
            base.Execute();
            Actor threat = CurrentThreat;
            if (threat == null || threat.Die) {
                machine.BackToDefaultState();
                return;
            }

            Vector3 away = machine.CachedTransform.position - threat.CachedTransform.position;
            away.z = 0f;
            if (Vector3.SqrMagnitude(away) >= _distance * _distance) {
                machine.BackToDefaultState();
                return;
            }

            if (away == Vector3.zero) {
                away = -machine.MovementEngine.FacingDirection;
            }
            Vector3 destination = machine.MovementEngine.Bound(threat.CachedTransform.position + away.normalized * _distance);
            machine.AnimationEngine.EnsureSetAnimation(_runAnimation, true);
            if (!machine.MovementEngine.MoveTo(destination)) {
                // Cornered against the bound or blocked: give up until the cooldown ends.
                machine.BackToDefaultState();
            }
        }

        public override void Exit() {
            base.Exit();
            machine.MovementEngine.IsMoving = false;
            machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
            CurrentThreat = null;
            _isCooldown = true;
            _cooldownTimer = 0f;
        }

        /// <summary>
        /// Runs whether or not the state is current, so the cooldown keeps counting after Exit.
        /// </summary>
        private void Update() {
            if (_isCooldown) {
                _cooldownTimer += Time.deltaTime;
                if (_cooldownTimer >= _cooldown) {
                    _isCooldown = false;
                }
            }
        }
    }
}
