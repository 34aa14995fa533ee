/*
 * Central combat unit that ties together pluggable engines for movement, skills, status,
 * animation, targeting, damage and input, and drives them from its own state machine. Awake fills
 * in missing components from the same GameObject. It initializes attributes and health before the
 * engines that read them, then initializes every engine with this actor and finds the health bar
 * image. Each frame Update ticks targeting, input, movement, skills and status in a fixed order,
 * and LateUpdate redraws the health bar. The team decides the enemy layer mask, the object's layer
 * and the bar sprite. Reset lifts the locks that SetActive(false) or a death applies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TelraNor.Util;
using TelraNor.Inspector;
using TelraNor.Pooling;
using Framework.Status;
using Framework.Attributes;
using DarkTonic.MasterAudio;
using Framework.Character.UI;
using Framework.Damage;

namespace Framework.Character
{
    [SelectionBase]
    public class Actor : MachineBehaviour
    {
        #region Variables
        /// <summary>
        /// Each flash tweens the white amount from 0 to 1 over this many seconds, and FlashingWhite
        /// runs it FlickerAmount times.
        /// </summary>
        public const float FlickerDuration = 0.08f; // 0.04 duration for each white fading in, out
        public const int FlickerAmount = 2; // multiple times that white fading in, out

        // Data
        [SerializeField] private int _teamId = 0;
        /// <summary>
        /// Bitmask of layers treated as hostile. ChangeTeam rewrites only the Unit and Enemy bits
        /// and leaves any other bits as they are.
        /// </summary>
        [SerializeField] private LayerMask _enemyLayerMask;
        /// <summary>
        /// Width and height in world units, used to offset the front, rear and center points from
        /// the transform's position.
        /// </summary>
        [SerializeField] private float _width;
        [SerializeField] private float _height;

        // Component
        [SerializeField] private IHealth _health;
        [SerializeField] private BaseMovementEngine _movementEngine;
        [SerializeField] private StatusEngine _statusEngine;
        [SerializeField] private AnimationEngine _animationEngine;
        [SerializeField] private TargetFinder _targetFinder;
        [SerializeField] private DamageCalculator _damageCalculator;
        [SerializeField] private Rigidbody2D _rigidBody;
        [SerializeField] private Collider2D _losTrigger;
        [SerializeField] private Collider2D _collider;
        [SerializeField] private AttributeGroup _attribute;
        [SerializeField] private PlayerInput _playerInput;
        /// <summary>
        /// Not serialized, so Awake always looks it up with GetComponent.
        /// </summary>
        private ISkillEngine _skillEngine;
        [SerializeField] private Transform _healthBarTrans;
        private Transform _trans;
        [SerializeField] private Transform _graphicTrans;
        /// <summary>
        /// Child object created in Awake at the body's midpoint; as a child it follows the actor
        /// when it moves.
        /// </summary>
        private Transform _centerTrans;

        // Death
        private bool _die = false;

        // Effect
        private int _flickerWhiteId;

        // UI
        [SerializeField] private int _id = -1;
        /// <summary>
        /// Fill Image found in Awake by walking the health bar hierarchy. If nothing is found it
        /// stays null, and the sprite setters then do nothing.
        /// </summary>
        private Image _hpRenderer;
        private HealthBar _healthBar;
        private bool _awaked = false;
        #endregion
        #region Properties
        public virtual Transform CachedTransform { get { return _trans; } }
        public Transform GraphicTransform { get { return _graphicTrans; } }
        public Rigidbody2D Rigidbody { get { return _rigidBody; } }
        /// <summary>
        /// These getters return shared null objects in place of missing components, so callers can
        /// use any engine without checking for null.
        /// </summary>
        public ITargetFinder TargetFinder { get { return _targetFinder != null ? _targetFinder : DefaultTargetFinder.NullTargetFinder; } }
        public IDamageCalculator DamageCalculator { get { return _damageCalculator != null ? _damageCalculator : DefaultDamageCalculator.NullDamageCalculator; } }
        public IMovementEngine MovementEngine { get { return _movementEngine != null ? _movementEngine : DefaultMovementEngine.NullMovement; } 
            // The setter keeps the value only if it is a BaseMovementEngine. Any other
            // IMovementEngine is stored as null, and the getter then returns the null movement.
            set { _movementEngine = value as BaseMovementEngine; } }
        public ISkillEngine SkillEngine { get { return _skillEngine != null ? _skillEngine : DefaultSkillEngine.NullSkillEngine; } }
        public IStatusEngine StatusEngine { get { return _statusEngine != null ? _statusEngine : DefaultStatusEngine.NullStatusEngine; } }
        public IAnimationEngine AnimationEngine { get { return _animationEngine != null ? _animationEngine : DefaultAnimationEngine.NullAnimationEngine; } }
        public AttributeGroup Attribute { get { return _attribute; } }
        public IPlayerInput PlayerInput { get { return _playerInput != null ? _playerInput : DefaultPlayerInput.NullPlayerInput; } }

        public LayerMask EnemyLayerMask { get { return _enemyLayerMask; } set { _enemyLayerMask = value; } }
        public IHealth Health { get { return _health; } }
        public float Width { get { return _width; } }
        public float Height { get { return _height; } }
        public bool Die { get { return _die; } set { _die = value; } }
        public int TeamId { get { return _teamId; } set { _teamId = value; } }
        public bool IsHurt { get; set; } 
        public bool Win { get; set; }
        public int Id { get { return _id; } }
        public Sprite HPBarSprite { 
            get {
                if (_hpRenderer != null) {
                    return _hpRenderer.sprite;
                }
                return null;
            } 
            set { 
                if (_hpRenderer != null) { 
                    _hpRenderer.sprite = value; 
                } 
            } 
        } // UI
        public Transform CenterTransform { get { return _centerTrans; } }
        public Vector3 CenterPosition {
            get { 
                if (_trans != null) {
                    var pos = _trans.position;
                    // Raises the pivot by half the height: with height 2 at y 3 this returns y 4.
                    pos.y += (_height / 2f);
                    return pos;
                }
                return Vector3.zero;
            }
        }
        // Utilities
        public Vector3 FrontPosition {
            get { 
                if (_trans != null) {
                    var pos = _trans.position;
                    // DirectionSign flips the offset with facing. Width 1, facing left (sign -1),
                    // at x 5 gives x 4.5; RearPosition uses the opposite sign and gives 5.5.
                    pos.x += (MovementEngine.DirectionSign * _width / 2f);
                    return pos;
                }
                return Vector3.zero;
            }
        }
        public Vector3 RearPosition {
            get { 
                if (_trans != null) {
                    var pos = _trans.position;
                    pos.x -= (MovementEngine.DirectionSign * _width / 2f);
                    return pos;
                }
                return Vector3.zero;
            }
        }
        #endregion
        #region Unity's Method
        private void OnEnable() {
            SkillEngine.UnityEnable();
        }
        protected override void OnDisable() {
            base.OnDisable();
            // Stops a running flash and clears the white amount, so the actor does not come back
            // enabled half white.
            LeanTween.cancel(_flickerWhiteId);
            AnimationEngine.SetWhiteFadingAmount(0);
            SkillEngine.UnityDisable();
        }
        private void OnDestroy() {
            SkillEngine.UnityDestroy();
        }
        protected override void Awake() {
            base.Awake();
            _trans = transform;
            // The center object is positioned before it is parented. Assigning Transform.parent
            // keeps the world position, so it stays at the midpoint.
            _centerTrans = (new GameObject("Center")).transform;
            _centerTrans.position = CenterPosition;
            _centerTrans.parent = _trans;
            if (_movementEngine == null) {
                _movementEngine = GetComponent<BaseMovementEngine>();
            }
            if (_skillEngine == null) {
                _skillEngine = GetComponent<ISkillEngine>();
            }
            if (_health == null) {
                _health = GetComponent<IHealth>();
            }
            // Attributes and health are initialized before the engines below, since the animation
            // engine reads Attribute during its own setup.
            if (_attribute != null) {
                _attribute.Initialize();
            }
            if (_health != null) {
                _health.Initialize();
            }
            // Every movement component on the object is initialized, not only the one in
            // _movementEngine. The same array goes to the input so it can drive any of them.
            IMovementEngine[] movements = GetComponents<IMovementEngine>();
            foreach(var move in movements) {
                move.Initialize(this);
            }
            AnimationEngine.Initialize(Attribute);
            SkillEngine.Initialize(this);
            StatusEngine.Initialize(CachedTransform);
            TargetFinder.Initialize(this);
            DamageCalculator.Initialize();
            PlayerInput.Initialize(this, movements);
            if (_graphicTrans == null) {
                // Falls back to a child named Graphic; stays null if there is none.
                _graphicTrans = _trans.Find("Graphic");
            }
            if (_healthBarTrans != null) {
                _healthBar = _healthBarTrans.GetComponent<HealthBar>();
                if (_healthBar != null) {
                    _healthBar.Initialize();    
                }
                // GetChild(0) expects the bar to have at least one child. That child's third child
                // holds the fill Image. If it has fewer than three children, the first child
                // itself is searched for an Image.
                var healthBarTrans = _healthBarTrans.GetChild(0);
                if (healthBarTrans != null && healthBarTrans.childCount >= 3) {
                    healthBarTrans = healthBarTrans.GetChild(2);
                }
                if (healthBarTrans != null) {
                    _hpRenderer = healthBarTrans.GetComponent<Image>();
                }
            }
            // Team 1 gets the red bar and every other team the green one; ChangeTeam applies the
            // same rule later.
            if (_teamId == 1) { // enemy team
                SetHPBarSprite(Constants.IMAGE_HP_RED);
            } else {
                SetHPBarSprite(Constants.IMAGE_HP_GREEN);
            }
        }
        protected override void Start() {
            base.Start();
            SkillEngine.UnityStart();
        }
        /// <summary>
        /// Ticks run in a fixed order: target selection first, then input and movement, then skills
        /// and status, so skills see this frame's target and position.
        /// </summary>
        protected override void Update() {
            base.Update();
            TargetFinder.Tick();
            PlayerInput.Tick();
            MovementEngine.Tick();
            SkillEngine.Tick();
            StatusEngine.Tick();
        }
        /// <summary>
        /// Drawing the bar in LateUpdate shows health after all damage applied during this frame's
        /// Updates.
        /// </summary>
        protected override void LateUpdate () {
            base.LateUpdate();
            if (_healthBar != null) {
                _healthBar.Tick(_health);
            }
        }
        #endregion
        #region Public Method
        /// <summary>
        /// Undoes the locks, hidden bar, disabled collider and Die flag that ActorDeathState.Enter
        /// and SetActive(false) leave behind; health itself is not restored here.
        /// </summary>
        public override void Reset() 
        {
            base.Reset();
            EnableAI = true;
            SetActiveHealthBar(true);
            LockStateTransitions = false;
            Die = false;
            IsHurt = false;
            AnimationEngine.Lock = false;
            SetActiveCollider(true);
            PlayerInput.Lock = false;
            StatusEngine.IsLocked = false;
            SkillEngine.IsLocked = false;
            MovementEngine.BlockMovement = false;
            TargetFinder.Reset();
        }
        [ContextMenu("Swap Team")]
        public void SwapTeam() {
            // 1 - id turns 0 into 1 and 1 into 0.
            ChangeTeam(1 - _teamId);
        }

        public void ChangeTeam(int teamId) 
        {
            // Outside play mode, as from the context menu, only the team id, mask and layer
            // change. The finder, the enemy list and the bar sprite are left alone.
            if (Application.isPlaying) {
                // remove from the global target finder
                SingletonMonoBehaviour<GlobalTargetFinder>.Instance.SetActive(false);
                SingletonMonoBehaviour<GlobalTargetFinder>.Instance.Remove(_teamId, this);
                if (teamId == 1) { // enemy team
                    SetHPBarSprite(Constants.IMAGE_HP_RED);
                    // Keeps the same object from being added twice to the enemy list.
                    if (!GameManager.AllEnemies.Contains(gameObject)) {
                        GameManager.AllEnemies.Add(gameObject);
                    }
                } else {
                    SetHPBarSprite(Constants.IMAGE_HP_GREEN);
                    GameManager.AllEnemies.Remove(gameObject);
                }
            }
            _teamId = teamId;

            // Team 0 targets the Enemy layer and sits on the player layer; any other team targets
            // Unit. Going from 0 to 1 clears the Enemy bit, sets the Unit bit and moves the object
            // to the enemy layer.
            if (teamId == 0) {
                _enemyLayerMask &= ~(1 << LayerMask.NameToLayer("Unit"));
                _enemyLayerMask |= 1 << LayerMask.NameToLayer("Enemy");
                gameObject.layer = Constants.LAYER_PLAYER;
            } else {
                _enemyLayerMask &= ~(1 << LayerMask.NameToLayer("Enemy"));
                _enemyLayerMask |= 1 << LayerMask.NameToLayer("Unit");
                gameObject.layer = Constants.LAYER_ENEMY;
            }
            if (Application.isPlaying) {
                // Makes the finder choose a new target at once under the new mask.
                TargetFinder.ForceUpdateTarget();

                // reinsert to the global target finder
                SingletonMonoBehaviour<GlobalTargetFinder>.Instance.SetActive(true);
            }
        }

        /// <summary>
        /// Checks if inside circle.
        /// </summary>
        /// <returns><c>true</c>, if inside circle was checked, <c>false</c> otherwise.</returns>
        /// <param name="center">Center.</param>
        /// <param name="radius">Radius.</param>
        public virtual bool InsideCircle(Vector2 center, float radius) {
            // Tests only the transform's pivot point; the actor's width and height play no part.
            return _trans.position.InsideCircle(center, radius);
        }
        public void FlashingWhite() {
            // Cancelling first means a new hit restarts the flash instead of running two tweens on
            // the same value.
            LeanTween.cancel(_flickerWhiteId);
            AnimationEngine.SetTintColorAlpha(1f);
            // The tween id is kept so that OnDisable and the next call can cancel it; the
            // completion callback sets the white amount back to 0.
            _flickerWhiteId = LeanTween.value(gameObject, 0, 1, FlickerDuration).setOnUpdate((float value) => {
                AnimationEngine.SetWhiteFadingAmount(value);
            }).setOnComplete(()=>{
                AnimationEngine.SetWhiteFadingAmount(0);
            }).setRepeat(FlickerAmount).id;
        }
        public void SetActiveGraphic(bool active) {
            // Hides or shows the body, status visuals and bar together; colliders and logic are
            // untouched.
            AnimationEngine.SetActiveRenderer(active);
            StatusEngine.SetActiveRenderer(active);
            if (_healthBarTrans != null) {
                _healthBarTrans.gameObject.SetActive(active);
            }
        }
        public void SetHPBarSprite(Sprite sprite) {
            if (_hpRenderer != null) {
                _hpRenderer.sprite = sprite;
            }
        }
        public void SetActiveHealthBar(bool active) {
            if (_healthBarTrans != null) {
                _healthBarTrans.gameObject.SetActive(active);
            }
        }
        public void SetActiveLOS(bool enable) {
            if (_losTrigger != null) {
                _losTrigger.enabled = enable;
            }
        }
        public void SetActiveCollider(bool enable)
        {
            if (_collider != null) {
                _collider.enabled = enable;
            }
        }
        public void SetActive(bool active) 
        {
            if (active) 
            { 
                // Input is unlocked only when the input component is active.
                SkillEngine.IsLocked = false;
                MovementEngine.BlockMovement = false;
                if (PlayerInput.Active) {
                    PlayerInput.Lock = false;
                }
                SetActiveCollider(true);
                // The machine returns to its default state only after the locks are lifted.
                BackToDefaultState();
            } else {
                // Leaves the current state before interrupting the running skill and locking the
                // engines. Movement is stopped as well as blocked.
                ChangeToEmptyState();
                SkillEngine.InteruptCurrentSkill();
                SkillEngine.IsLocked = true;
                MovementEngine.IsMoving = false;
                MovementEngine.BlockMovement = true;
                SetActiveCollider(false);
                if (PlayerInput.Active) {
                    PlayerInput.Lock = true;
                }
            }
        }
        public bool IsInAngle(Actor actor, float angleMin, float angleMax) {
            // Vector3.Angle returns 0 to 180 between the facing vector (right times DirectionSign)
            // and the direction to the other actor. Facing right with the other straight ahead
            // gives 0; straight behind gives 180.
            var angle = Vector3.Angle(MovementEngine.DirectionSign * CachedTransform.right, actor.CachedTransform.position - CachedTransform.position);
            if (angleMin <= angle && angle <= angleMax) {
                return true;
            }
            return false;
        }
        public bool IsInFrontOf(Actor actor) {
            if (actor == null) {
                return false;
            }
            var targetDirection = actor.MovementEngine.FacingDirection;
            var selfDirection = MovementEngine.FacingDirection;
            // Compares facing directions only, not positions. It returns false only when both face
            // the same way (dot product about 1); opposite or perpendicular facings give true.
            var dotProduct = Vector3.Dot(targetDirection, selfDirection);
            if (Mathf.Approximately(dotProduct, 1.0f)) {
                return false;
            }
            return true;
        }
        public bool IsBehind(Actor actor) {
            // Facing right (sign > 0), this is true when this actor's x is at or beyond the
            // other's; facing left, when it is at or below. Equal x counts as true either way.
            if (MovementEngine.DirectionSign > 0) { // array to the right
                if (CachedTransform.position.x >= actor.CachedTransform.position.x) {
                    return true;
                }
            } else { // array to the left
                if (CachedTransform.position.x <= actor.CachedTransform.position.x) {
                    return true;
                }
            }
            return false;
        }
        public bool IsInsideCollider(Vector3 position) {
            if (_collider != null) {
                return _collider.OverlapPoint(position);
            }
            return false;
        }
        public bool IsInsideLOS(Vector3 position) {
            if (_losTrigger != null) {
                return _losTrigger.OverlapPoint(position);
            }
            return false;
        }
        /// <summary>
        /// Same team id means ally; nothing else is checked.
        /// </summary>
        public bool IsAlly(int teamId) {
            return _teamId == teamId;
        }
        #endregion
    }
}
