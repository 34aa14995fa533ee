/*
 * Holds three IPlayerInput implementations. PlayerInput, the component on a player Actor, wires a
 * joystick, an attack button, a dash button and three skill buttons to movement and skill casting.
 * AutoAttack, created and ticked by PlayerInput, handles only the dash and skill buttons while
 * SemiAuto is on. DefaultPlayerInput is a shared inert instance that reports itself locked and
 * inactive. A button press asks for a skill: the actor switches to ActorCastSkillState and the
 * skill id is recorded, then Tick casts it or drops it. Turning input on or off subscribes or
 * unsubscribes handlers and swaps the actor's movement engine. Each switch finishes on a later
 * Tick. Initialize must run before SetButtons.
 */
using TelraNor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Character
{
    public class AutoAttack : IPlayerInput
    {
        private bool _active;
        private Button _btnDash;
        private Button _btnSkill0;
        private Button _btnSkill1;
        private Button _btnSkill2;

        private Actor _actor;
        /// <summary>
        /// Set by RequestCastSkill and consumed by the next Tick. That Tick either casts the skill
        /// or discards the request.
        /// </summary>
        private bool _waitedToCast;
        private bool _waitToEnableInput;
        private bool _waitToDisableInput;
        /// <summary>
        /// The value -99 marks that no request is pending.
        /// </summary>
        private int _waitedSkillId = -99;

        public AutoAttack(Actor actor)
        {
            _actor = actor;
        }
        public bool Active
        {
            get
            {
                return _active;
            }

            set
            {
                _active = value;
                // Turning on marks every active skill Ignore except id -1, the id PlayerInput's
                // attack requests. Turning off clears those marks again before unsubscribing.
                if (value)
                {
                    foreach (Skill.BaseSkill skill in _actor.SkillEngine.ActiveSkills)
                    {
                        if (skill.Id != -1)
                        {
                            skill.Ignore = true;
                        }
                    }

                    SubcribeInput();
                }
                else
                {
                    foreach (Skill.BaseSkill skill in _actor.SkillEngine.ActiveSkills)
                    {
                        if (skill.Id != -1)
                        {
                            skill.Ignore = false;
                        }
                    }
                    UnsubcribeInput();
                }
            }
        }

        public bool Lock { get; set; }

        public bool IsHoldingAttackButton
        {
            get
            {
                return false;
            }
        }

        public bool IsUsingJoystick { get; set; }

        public Vector2 JoystickDirection
        {
            get; set;
        }

        public float JoystickDirectionScalar
        {
            get
            {
                return 0f;
            }

            set
            {

            }
        }

        public bool SemiAuto
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Only the dash and skill buttons are kept. AutoAttack never reacts to the joystick or the
        /// attack button.
        /// </summary>
        public void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2)
        {
            _btnDash = btnDash;
            _btnSkill0 = btnSkill0;
            _btnSkill1 = btnSkill1;
            _btnSkill2 = btnSkill2;
        }

        public void Toggle()
        {
            
        }
        public void Tick()
        {
            // A pending skill is cast only if the actor is still in ActorCastSkillState and that
            // skill isn't executing. Otherwise the request is discarded, so it gets exactly one
            // Tick. Short-circuiting means GetSkillById never sees -99 here.
            if (_waitedToCast && _actor.IsCurrentState<ActorCastSkillState>() && !_actor.SkillEngine.GetSkillById(_waitedSkillId).IsExecuting)
            {
                _actor.SkillEngine.CastSkillById(_waitedSkillId);
                _waitedToCast = false;
                _waitedSkillId = -99;
            }
            else
            {
                _waitedToCast = false;
                _waitedSkillId = -99;
            }

            // Enabling completes on the first Tick after subscribing.
            if(_active && _waitToEnableInput)
            {
                _waitToEnableInput = false;
            }
            else if(!_active && _waitToDisableInput)
            {
                // Disabling waits while the actor sits in its empty state. It keeps pushing the
                // actor back to its default state until the actor reports that state. If the actor
                // is in any other state, disabling completes at once.
                if (_actor.IsInEmptyState())
                {
                    _actor.BackToDefaultState();
                    if (_actor.IsCurrentDefaultState())
                    {
                        _waitToDisableInput = false;
                    }
                }
                else
                {
                    _waitToDisableInput = false;
                }
            }
        }

        private void SubcribeInput()
        {

            if (_btnDash != null)
            {
                // Removing before adding leaves exactly one listener, even if subscribing runs
                // twice.
                _btnDash.onClick.RemoveListener(OnDash);
                _btnDash.onClick.AddListener(OnDash);
            }

            if (_btnSkill0 != null)
            {
                // The button indices are offset from the handler names: _btnSkill0 goes to
                // OnSkill1, which asks for skill 0. Dash asks for skill 6.
                _btnSkill0.onClick.RemoveListener(OnSkill1);
                _btnSkill0.onClick.AddListener(OnSkill1);
            }

            if (_btnSkill1 != null)
            {
                _btnSkill1.onClick.RemoveListener(OnSkill2);
                _btnSkill1.onClick.AddListener(OnSkill2);
            }

            if (_btnSkill2 != null)
            {
                _btnSkill2.onClick.RemoveListener(OnSkill3);
                _btnSkill2.onClick.AddListener(OnSkill3);
            }

            // These two flags are mutually exclusive. Each subscribe or unsubscribe sets one and
            // clears the other, so the last call decides which transition Tick finishes.
            _waitToEnableInput = true;
            _waitToDisableInput = false;
        }

        private void UnsubcribeInput()
        {

            if (_btnDash != null)
            {
                _btnDash.onClick.RemoveListener(OnDash);
            }

            if (_btnSkill0 != null)
            {
                _btnSkill0.onClick.RemoveListener(OnSkill1);
            }

            if (_btnSkill1 != null)
            {
                _btnSkill1.onClick.RemoveListener(OnSkill2);
            }

            if (_btnSkill2 != null)
            {
                _btnSkill2.onClick.RemoveListener(OnSkill3);
            }

            _waitToDisableInput = true;
            _waitToEnableInput = false;
        }

        private void OnDash()
        {
            if(!_active || Lock)
            {
                return;
            }

            RequestCastSkill(6);
        }

        private void OnSkill1()
        {
            if (!_active || Lock)
            {
                return;
            }

            RequestCastSkill(0);
        }
        private void OnSkill2()
        {
            if (!_active || Lock)
            {
                return;
            }
            RequestCastSkill(1);
        }

        private void OnSkill3()
        {
            if (!_active || Lock)
            {
                return;
            }

            RequestCastSkill(2);
        }

        private void RequestCastSkill(int skillId)
        { 
            // Further presses are ignored until Tick resolves the pending request.
            if(_waitedToCast)
            {
                return;
            }

            // The state change comes before recording the id so that Tick finds the actor in
            // ActorCastSkillState.
            _actor.ChangeState<ActorCastSkillState>();

            _waitedToCast = true;
            _waitedSkillId = skillId;
        }

        public void Initialize(Actor actor, IMovementEngine[] movementEngines)
        {

        }
    }

    public class DefaultPlayerInput : IPlayerInput
    {
        /// <summary>
        /// One shared instance. Lock is always true and every other query is false or zero; setters
        /// and methods discard their input.
        /// </summary>
        public static readonly IPlayerInput NullPlayerInput = new DefaultPlayerInput();
        
        public bool Active
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        public bool Lock
        {
            get
            {
                return true;
            } 

            set 
            { 
            } 
        }

        public bool IsHoldingAttackButton
        {
            get
            {
                return false;
            }
        }

        public bool IsUsingJoystick
        {
            get
            {
                return false;
            } 

            set
            { 
            } 
        }

        public Vector2 JoystickDirection
        {
            get
            {
                return Vector2.zero;
            }

            set
            {
            }
        }

        public float JoystickDirectionScalar
        {
            get
            {
                return 0f;
            }

            set
            {
            }
        }

        public bool SemiAuto
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        public void Initialize(Actor actor, IMovementEngine[] movementEngines)
        {
        }

        public void SetButtons(ETCJoystick joytick,Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2)
        {
        }

        public void Tick()
        {
        }

        public void Toggle()
        {
            
        }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(Actor))]
    public class PlayerInput : MonoBehaviour, IPlayerInput
    {
        public const float JOYSTICK_THRESHOLD = 0.1f;

        [SerializeField]
        private bool _active;
        [SerializeField]
        private bool _semiAuto;

        /// <summary>
        /// These fields are public and serialized so they can be set in the inspector or replaced
        /// by SetButtons.
        /// </summary>
        [SerializeField]
        public ETCJoystick _joystick;


        [SerializeField]
        public Button _btnDash;
        [SerializeField]
        public Button _btnAttack;
        [SerializeField]
        public Button _btnSkill0;
        [SerializeField]
        public Button _btnSkill1;
        [SerializeField]
        public Button _btnSkill2;

        /// <summary>
        /// These tasks are marked Ignore and IsCompleted when player input finishes enabling.
        /// Ignore is cleared again when disabling finishes.
        /// </summary>
        [SerializeField]
        private TelraNor.TaskManagement.Task[] _ignoreTasks;
        private Actor _actor;

        private HoldEventTrigger _holdEventTrigger;

        private MovementEngine _movementEngine;

        private PathFinder _pathFinder;

        private AutoAttack _autoAttack;

        private bool _waitedToCast;
        private bool _waitToEnableInput;
        private bool _waitToDisableInput;
        private int _waitedSkillId = -99;
        
        /// <summary>
        /// Multiplies every joystick direction before it is stored. For example, a scalar of 0.5
        /// turns (1, 0) into (0.5, 0).
        /// </summary>
        private float _joystickDirScalar = 1f;

        public bool Lock { get; set; }

        public bool IsHoldingAttackButton
        {
            get
            {
                return _holdEventTrigger.IsHolding;
            }
        }

        public bool IsUsingJoystick
        {
            get; set;
        }

        public Vector2 JoystickDirection
        {
            get; set;
        }
        public float JoystickDirectionScalar
        {
            get
            {
                return _joystickDirScalar;
            }

            set
            {
                _joystickDirScalar = value;
            }
        }

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
                // AI and player input are always opposites; setting Active also swaps the movement
                // engine through subscribe or unsubscribe.
                _actor.EnableAI = !value;
                if (value)
                {
                    SubcribePlayerInput();
                }
                else
                {
                    UnsubcribePlayerInput();
                }
            }
        }

        public bool SemiAuto
        {
            get
            {
                return _semiAuto;
            }
            set
            {
                // Unchanged values return early, which avoids toggling AutoAttack and rebuilding
                // the available skill list for nothing.
                if(_semiAuto == value)
                {
                    return;
                }

                _semiAuto = value;
                _autoAttack.Active = value;
                _actor.SkillEngine.UpdateAvailableSkillList();
            }
        }

        public void Toggle()
        {
            Active = !Active;
        }


        /// <summary>
        /// Element 0 must be a MovementEngine and element 1 a PathFinder; the as casts yield null
        /// for any other type. This also creates the AutoAttack that SetButtons and SemiAuto use.
        /// </summary>
        public void Initialize(Actor actor, IMovementEngine[] movementEngines)
        {
            _actor = actor;
            _movementEngine = movementEngines[0] as MovementEngine;
            _pathFinder = movementEngines[1] as PathFinder;
            _autoAttack = new AutoAttack(_actor);
        }

        public void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2)
        {
            _joystick = joytick;
            _btnDash = btnDash;
            _btnAttack = btnAttack;
            _btnSkill0 = btnSkill0;
            _btnSkill1 = btnSkill1;
            _btnSkill2 = btnSkill2;

            if (_btnAttack != null)
            {
                _holdEventTrigger = _btnAttack.GetComponent<HoldEventTrigger>();
            }

            // AutoAttack receives the same buttons, so its own handlers can be attached when
            // SemiAuto is on.
            _autoAttack.SetButtons(joytick, btnDash, btnAttack, btnSkill0, btnSkill1, btnSkill2);

            // Reapplies the serialized _active through the setter. This attaches or detaches
            // handlers, picks the movement engine and sets AI to match.
            Active = _active;
            //init state
            if (Active)
            {
                _actor.ChangeState<ActorIdleState>();
            }
        }

        public void Tick()
        {
            // Runs every frame and also straight from RequestCastSkill. The pending skill is cast
            // if it exists and isn't executing; otherwise the request is discarded. Unlike
            // AutoAttack, the actor's state is not checked.
            Skill.BaseSkill skill = _actor.SkillEngine.GetSkillById(_waitedSkillId);
            if (skill!=null && _waitedToCast && !skill.IsExecuting)
            {
                _actor.SkillEngine.CastSkillById(_waitedSkillId);
                _waitedToCast = false;
                _waitedSkillId = -99;
            }
            else
            {
                _waitedToCast = false;
                _waitedSkillId = -99;
            }

            if (_active && _waitToEnableInput)
            {
                // On enable, these tasks are both ignored and marked completed.
                foreach (var task in _ignoreTasks)
                {
                    task.Ignore = true;
                    task.IsCompleted = true;
                }
                
                _waitToEnableInput = false;
            }
            else if (!_active && _waitToDisableInput)
            {
                // As in AutoAttack, disabling waits for the actor to leave its empty state and
                // reach its default state. The tasks are released only at that point.
                if (_actor.IsInEmptyState())
                {
                    _actor.BackToDefaultState();
                    if (_actor.IsCurrentDefaultState())
                    {
                        foreach (var task in _ignoreTasks)
                        {
                            task.Ignore = false;
                        }

                        _waitToDisableInput = false;
                    }
                }
                else
                {
                    foreach (var task in _ignoreTasks)
                    {
                        task.Ignore = false;
                    }
                    _waitToDisableInput = false;
                }
            }

            // AutoAttack gets its Tick only while SemiAuto has it active.
            if (_autoAttack.Active)
            {
                _autoAttack.Tick();
            }
        }

        private void SubcribePlayerInput()
        {
            // The joystick-driven engine copies the current engine's state before taking over, so
            // movement carries on without a jump.
            _movementEngine.CopyState(_actor.MovementEngine);
            _actor.MovementEngine = _movementEngine;

            // Unlike the buttons, the joystick is not null-checked here, so Active = true requires
            // a joystick to be assigned. Removing before adding keeps exactly one handler per
            // event.
            _joystick.onMoveStart.RemoveListener(OnJoystickMovementStart);
            _joystick.onMove.RemoveListener(OnJoystickMovement);
            _joystick.onMoveEnd.RemoveListener(OnJoystickMovementEnd);

            _joystick.onMoveStart.AddListener(OnJoystickMovementStart);
            _joystick.onMove.AddListener(OnJoystickMovement);
            _joystick.onMoveEnd.AddListener(OnJoystickMovementEnd);

            if (_holdEventTrigger != null)
            {
                _holdEventTrigger.OnHold.RemoveListener(OnAttack);
                _holdEventTrigger.OnHold.AddListener(OnAttack);
            }

            if (_btnDash != null)
            {
                _btnDash.onClick.RemoveListener(OnDash);
                _btnDash.onClick.AddListener(OnDash);
            }

            if (_btnSkill0 != null)
            {
                _btnSkill0.onClick.RemoveListener(OnSkill1);
                _btnSkill0.onClick.AddListener(OnSkill1);
            }

            if (_btnSkill1 != null)
            {
                _btnSkill1.onClick.RemoveListener(OnSkill2);
                _btnSkill1.onClick.AddListener(OnSkill2);
            }

            if (_btnSkill2 != null)
            {
                _btnSkill2.onClick.RemoveListener(OnSkill3);
                _btnSkill2.onClick.AddListener(OnSkill3);
            }

            _waitToEnableInput = true;
            _waitToDisableInput = false;
        }

        private void UnsubcribePlayerInput()
        {
            // Hands movement back to the PathFinder, carrying over the state of the engine in use.
            _pathFinder.CopyState(_actor.MovementEngine);
            _actor.MovementEngine = _pathFinder;

            if (_joystick != null)
            {
                _joystick.onMoveStart.RemoveListener(OnJoystickMovementStart);
                _joystick.onMove.RemoveListener(OnJoystickMovement);
                _joystick.onMoveEnd.RemoveListener(OnJoystickMovementEnd);
            }

            if (_holdEventTrigger != null)
            {
                _holdEventTrigger.OnHold.RemoveListener(OnAttack);
            }

            if (_btnDash != null)
            {
                _btnDash.onClick.RemoveListener(OnDash);
            }
            if (_btnSkill0 != null)
            {
                _btnSkill0.onClick.RemoveListener(OnSkill1);
            }

            if (_btnSkill1 != null)
            {
                _btnSkill1.onClick.RemoveListener(OnSkill2);
            }

            if (_btnSkill2 != null)
            {
                _btnSkill2.onClick.RemoveListener(OnSkill3);
            }

            _waitToDisableInput = true;
            _waitToEnableInput = false;
        }

        private void OnJoystickMovementStart()
        {
            // Set before the guard, so it follows the physical stick even while input is locked or
            // switching.
            IsUsingJoystick = true;
            if (Lock || !_active || _waitToEnableInput || _actor.MovementEngine.BlockMovement || _waitToDisableInput)
            {
                return;
            }

            if (!_actor.SkillEngine.IsBusy)
            {
                    // The actor is moved to its empty state only when no skill is busy. Then the
                    // joystick, not a state, drives movement.
                    _actor.ChangeToEmptyState();
            }
        }

        private void OnJoystickMovement(Vector2 dir)
        {
            // The scaled direction is stored even when the move is ignored below, so readers of
            // JoystickDirection still see the stick.
            JoystickDirection = dir * JoystickDirectionScalar;
            if (Lock || !_active || _actor.MovementEngine.BlockMovement || _waitToEnableInput || _waitToDisableInput)
            {
                return;
            }

            _actor.MovementEngine.MoveDirection(JoystickDirection);

            if (!_actor.SkillEngine.IsBusy)
            {
                    // The run animation is requested only when no skill is busy, leaving cast
                    // animations alone.
                    _actor.AnimationEngine.ChangeAnimation("run", true);
            }
        }

        private void OnJoystickMovementEnd()
        {
            IsUsingJoystick = false;

            if (Lock || !_active || _actor.MovementEngine.BlockMovement || _waitToEnableInput || _waitToDisableInput)
            {
                return;
            }

            // Movement stops and the direction is zeroed. Animation speed is restored and the
            // actor idles only when no skill is busy.
            _actor.MovementEngine.IsMoving = false;
            JoystickDirection = Vector2.zero;

            if (!_actor.SkillEngine.IsBusy)
            {
                _actor.AnimationEngine.TimeScale = 1f;
                _actor.ChangeState<ActorIdleState>();
            }
        }

        private void OnDash()
        {
            // Dash always asks for skill id 6, and the attack hold asks for -1.
            RequestCastSkill(6);
        }

        private void OnAttack()
        {
            RequestCastSkill(-1);
        }

        private void OnSkill1()
        {
            RequestCastSkill(0);
        }
        private void OnSkill2()
        {
            RequestCastSkill(1);
        }

        private void OnSkill3()
        {
            RequestCastSkill(2);
        }

        private void RequestCastSkill(int skillId)
        {
            // Requests are refused while locked, while another request is pending, or during
            // either enable or disable transition.
            if (Lock || _waitedToCast || _waitToEnableInput || _waitToDisableInput)
            {
                return;
            }

            // A request needs either player input active or SemiAuto on.
            if (!SemiAuto && !_active)
            {
                return;
            }
            
            _actor.ChangeState<ActorCastSkillState>();

            _waitedToCast = true;
            _waitedSkillId = skillId;

            // The immediate Tick resolves the request within the press. The skill is cast if it
            // exists and isn't executing; otherwise the request is discarded.
            Tick();
        }
    }

}
