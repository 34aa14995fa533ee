/*
 * Moves the actor away from the first negative area of the opposing team (1 - TeamId) that
 * AreaManager reports at its position. It tries to do this with dash skill id 6 and falls back to
 * running while it can't dash. Enter picks the escape direction and casts the dash. Execute steers
 * the run and retries the dash. The dash's exit event, Exit and the area going inactive all send
 * the actor back to its default state. Exit starts a cooldown that Update counts down and
 * IsCooldowning exposes.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using UnityEngine.Events;
using Framework.Skill;
using Framework.PathFinding;
using TelraNor.Attributes;
using TelraNor.Util;

namespace Framework.Character {
    public class ActorDodgeState : State<Actor> {
        public bool Lock { get; set; }
        [SerializeField]
        private float _dangerousThreshold = -10.0f;

        /// <summary>
        /// The threshold rises from _dangerousThreshold toward zero as health drops at or below
        /// HEALTH_THRESHOLD, and it stays at the base value above that. With the defaults: at 80%
        /// health it is -10; at 50% it is -10 + 0.5 * 10 = -5; at 0% it is 0.
        /// </summary>
        public float DangerousThreshold {
            get { 
                float currentHealthPercentage = machine.Health.CurrentHealthPercentage;
                float percentage = currentHealthPercentage <= HEALTH_THRESHOLD ? (1.0f - currentHealthPercentage) : 0.0f;
                float value = _dangerousThreshold + (percentage * Mathf.Abs(_dangerousThreshold));
                return value;
            }
        }

        [SerializeField]
        private float HEALTH_THRESHOLD = 0.7f;

        [SerializeField]
        [Range(0, 10.0f)]
        private float _cooldown = 3.0f;

        [SerializeField]
        [Range(0, 10.0f)]
        private float _avoidConnerCooldown = 2.0f;

        [SerializeField]
        [Range(0, 180.0f)]
        private float _noiseAngle = 60.0f;

        private Vector3 _direction;
        private bool _isCooldown;
        private float _cooldownTimer;
        private float _avoidConnerTimer;

        private Dash _dashSkill;
        private BaseArea _area;

        private bool _canDash;
        private bool _avoidConner;

        public bool IsCooldowning {
            get { return _isCooldown; }
        }

        public override void Initialize() {
            base.Initialize();
            // Initialize must run before Enter or Exit, since both dereference _dashSkill; the
            // listener stays registered for the component's lifetime.
            _dashSkill = machine.SkillEngine.GetSkillById(6) as Dash;
            _dashSkill.OnExitEvent.AddListener(OnExitDash);
        }

        public override void Enter() {
            base.Enter();
            _canDash = false;
            _area = AreaManager.Instance.GetFirstNegativeArea(machine.CachedTransform.position, 1 - machine.TeamId);

            if(_area != null) {
                _avoidConner = false;
                _cooldownTimer = 0.0f;
                _avoidConnerTimer = 0.0f;

                machine.SkillEngine.InterrupAllSkills();
                // The escape direction points from the area's centre to the actor, so it is
                // undefined when the actor stands exactly on that centre.
                _direction = Vector3.Normalize(machine.CachedTransform.position - _area.CachedTransform.position);
                Vector3 dest = machine.CachedTransform.position + (_direction * _dashSkill.Distance);
                _direction = _direction.AddNoiseDirectionVector(Vector3.forward, Random.Range(-_noiseAngle, _noiseAngle));
                // The bound check uses the landing point computed before the noise rotation; if
                // the straight dash would leave the bound, the noisy direction is reversed
                // instead.
                if(!machine.MovementEngine.MovementBound.Contains(dest)) {
                    _direction = -_direction;
                }
                _direction.z = 0.0f;
                machine.MovementEngine.MoveDirection(_direction);
                // _canDash records whether the cast succeeded; while it is true, Execute does
                // nothing and the state waits for OnExitDash.
                _canDash = machine.SkillEngine.CastSkillById(6);
            } else {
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

        /// <summary>
        /// Runs only while the dash failed to start: it runs along _direction, bouncing off the
        /// movement bound, and casts the dash once it is off cooldown and unlocked.
        /// </summary>
        public override void Execute() {
            base.Execute();
            if(_area != null) {
                if(!_canDash) {
                    Bound2D bound = machine.MovementEngine.MovementBound;
                    // Bounds are tested once, then _avoidConner blocks further tests for
                    // _avoidConnerCooldown seconds so a reflected direction isn't flipped back on
                    // the next frames near an edge. With 2 seconds, an edge is checked at most
                    // every 2 seconds.
                    if(!_avoidConner) {
                        Vector3 dest = machine.CachedTransform.position + machine.MovementEngine.CurrentDirection;
                        dest.z = 0.0f;
                        // Y is tested against the engine's current movement direction, while X
                        // below is tested against _direction after any Y reflection.
                        if(dest.y >= bound.YHigh) {
                            _direction = Vector3.Reflect(_direction, Vector3.down);
                        } else if(dest.y <= bound.YLow) {
                            _direction = Vector3.Reflect(_direction, Vector3.up);
                        }
                        dest = machine.CachedTransform.position + _direction;
                        if(dest.x <= bound.XLow) {
                            _direction = Vector3.Reflect(_direction, Vector3.right);
                        } else if(dest.x >= bound.XHigh) {
                            _direction = Vector3.Reflect(_direction, Vector3.left);
                        }
                        // Set even when no reflection happened, so the wait applies after every
                        // test.
                        _avoidConner = true;
                    } else {
                        _avoidConnerTimer += Time.deltaTime;
                        if(_avoidConnerTimer >= _avoidConnerCooldown) {
                            _avoidConnerTimer = 0.0f;
                            _avoidConner = false;
                        }
                    }
                    
                    machine.AnimationEngine.ChangeAnimation("run", true);
                    machine.MovementEngine.MoveDirection(_direction);

                    if(!_dashSkill.IsCooldowning && !_dashSkill.IsLocked) {
                        _canDash = machine.SkillEngine.CastSkillById(6);
                    }

                    if(!_area.IsActive) {
                        machine.BackToDefaultState();
                    }
                }
            } else {
                machine.BackToDefaultState();
            }
        }

        /// <summary>
        /// Any end of the dash, including one stopped by Exit, returns the actor to its default
        /// state.
        /// </summary>
        private void OnExitDash() {
            machine.BackToDefaultState();
        }

        /// <summary>
        /// Unity calls this each frame while the component is enabled, whether or not this state is
        /// current, so the cooldown keeps counting after Exit.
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
