/*
 * Makes the actor dash at its current enemy target using dash skill id 6. Enter first rolls
 * _successChance and aborts on failure. It then aims toward the target with a random angular
 * offset, predicts the landing point clamped by the movement engine, and aborts unless the dash
 * would bring the actor closer. Otherwise it casts the dash and stays until the dash's exit event
 * returns it to default. Exit starts a cooldown counted in Update.
 */
using UnityEngine;
using TelraNor.StateMachine;
using UnityEngine.Events;
using Framework.Skill;
using TelraNor.Util;
using TelraNor.Attributes;

namespace Framework.Character {
    public class ActorPursuitState : State<Actor> {
        private Dash _dashSkill;
        private Vector3 _direction;

        private bool _isCooldown;
        private float _cooldownTimer;

        public bool Lock { get; set; }

        [SerializeField]
        [Range(0, 1.0f)]
        private float _successChance = 0.75f;

        [SerializeField]
        [Range(0, 10.0f)]
        private float _cooldown = 3.0f;

        [SerializeField]
        [Range(0, 10.0f)]
        private float _endPursuitRange = 6.0f;

        public float EndPursuitRange {
            get { return _endPursuitRange; }
        }

        [SerializeField]
        [Range(0, 180.0f)]
        private float _noiseAngle = 45.0f;

        /// <summary>
        /// Reports unavailable while this state's own cooldown runs or while the dash skill is
        /// cooling down or locked.
        /// </summary>
        public bool IsCoodowning {
            get { return _isCooldown || _dashSkill.IsCooldowning || _dashSkill.IsLocked; }
        }

        public override void Initialize() {
            base.Initialize();
            _dashSkill = machine.SkillEngine.GetSkillById(6) as Dash;
            _dashSkill.OnExitEvent.AddListener(OnExitDash);
        }

        public override void Enter() {
            base.Enter();
            if(!MathUtils.RandomBoolean(_successChance)) {
                machine.BackToDefaultState();
                return;
            }
            machine.SkillEngine.InterrupAllSkills();

            // A current enemy target is required here; it is dereferenced without a check.
            Actor targetActor = machine.TargetFinder.CurrentTargetEnemy;
            Vector3 source = machine.CachedTransform.position;
            Vector3 target =  targetActor.CachedTransform.position;
            Vector3 directionToTarget = target - source;
            // The offset is rotated about the Z axis by up to _noiseAngle degrees either way, then
            // flattened onto the XY plane.
            directionToTarget = directionToTarget.AddNoiseDirectionVector(Vector3.forward, Random.Range(-_noiseAngle, _noiseAngle));
            directionToTarget.z = 0.0f;

            float sqrDistanceToTarget = Vector3.SqrMagnitude(directionToTarget);
            _direction = Vector3.Normalize(directionToTarget);
            Vector3 dest = source + (_direction * _dashSkill.Distance);
            dest = machine.MovementEngine.Bound(dest);
            dest.z = 0.0f;

            float sqrDistanceAfterDash = Vector3.SqrMagnitude(dest - target);

            // Compares the squared length of the noisy offset with the squared distance from the
            // clamped landing point to the target. With no noise, a target 4 units away (16) and a
            // 6-unit dash give a landing 2 units past it (4), so the dash proceeds; a bound that
            // stops it 5 units away (25) aborts.
            if(sqrDistanceAfterDash >= sqrDistanceToTarget) {
                machine.BackToDefaultState();
                return;
            }

            dest = dest.AddNoiseDirectionVector(Vector3.forward, Random.Range(-_noiseAngle, _noiseAngle));
            machine.MovementEngine.MoveDirection(_direction);
            bool casted = machine.SkillEngine.CastSkillById(6);
            // A refused cast, for example while skills are locked, returns to default instead of
            // waiting for an exit event.
            if(!casted) {
                machine.BackToDefaultState();
            }
        }

        public override void Exit() {
            base.Exit();
            _isCooldown = true;
            _cooldownTimer = 0.0f;
            if(_dashSkill.IsExecuting) {
                _dashSkill.Stop();
            }
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        private void OnExitDash() {
            machine.BackToDefaultState();
        }

        /// <summary>
        /// Runs each frame while the component is enabled, clearing _isCooldown once _cooldownTimer
        /// reaches _cooldown.
        /// </summary>
        private void Update() {
            if(_isCooldown) {
                _cooldownTimer += Time.deltaTime;
                if(_cooldownTimer >= _cooldown) {
                    _isCooldown = false;
                }
            }
        }
    }
}
