/*
 * Shared base for movement components: it tracks a left/right facing sign, rotates a child named
 * "Graphic" to match it, clamps positions to a 2D bound, runs LeanTween moves and asks the grid
 * whether cells and positions are free. Initialize must run first, because it caches the
 * transform, the graphic child and the grid for the agent layer, and most members dereference
 * them. Subclasses supply the per-frame MoveTo and MoveDirection with an explicit speed, plus
 * IsStuck and Unstuck. Tick calls those last two on a fixed period. Facing, CurrentDirection and
 * IsMoving are shared state that every move path updates.
 */
namespace Framework.Character 
{
    using PathFinding;
    using System;
    using UnityEngine;
    using TelraNor.Util;

    // A basic type of movement engine
    public abstract class BaseMovementEngine : MonoBehaviour, IMovementEngine
    {
        /// <summary>
        /// Read only by Tick. When false, the stuck timer never advances and IsStuck and Unstuck
        /// are never called from here.
        /// </summary>
        [SerializeField] private bool _usingUnstuck = true;        // Using the cetain way to unstuck minion when they stuck at a cell
        /// <summary>
        /// This class only exposes this flag through UsingObstacleDetection and never branches on
        /// it itself.
        /// </summary>
        [SerializeField] private bool _usingObstacleDetection = true;       // Using the cetain way to avoid the obstacle
        /// <summary>
        /// When true, the Bound overloads clamp and CheckingPositionAvailable also requires the
        /// position to lie inside _movementBound.
        /// </summary>
        [SerializeField] private bool _usingMovementBound = true;      // Using the bound constaint
         
        [SerializeField] private AgentLayer _agentLayer;       
        [SerializeField] private LayerMask _obstacleMask;   // Using for detecting obstacle
        [SerializeField] private float _speed;
        /// <summary>
        /// When set, SyncGraphicDirection, FlipGraphicDirection and LookAt return at once, so the
        /// sign, the graphic rotation and the direction they would set stay unchanged.
        /// </summary>
        [SerializeField] private bool _lockFacingDirection;  // Lock the facing direction
        /// <summary>
        /// Makes MoveTweening and MoveTweeningLocal return -1. ForceMoveTweening does not check it.
        /// </summary>
        [SerializeField] private bool _blockMovement;        // Block the movement
        [SerializeField] private Bound2D _movementBound;
 
        private bool _isMoving;                      // Minion is in moving state or not
        private Transform _trans;
        private Transform _graphicTrans;
        /// <summary>
        /// Always +1 or -1. It starts at +1, so FacingDirection is Vector3.right even before
        /// Initialize.
        /// </summary>
        private float _directionSign = 1f;           // Side facing of the object - left and right
        private Vector3 _currentDirection;           // Using for child class to determine what direction minion is on
        /// <summary>
        /// Seconds accumulated by Tick. It resets to 0 each time it reaches CheckingStuckPeriod.
        /// </summary>
        private float _stuckTimer;                   // Timer for checking stucking
        /// <summary>
        /// In this class, only ForceMoveTweening refuses to move when this is set.
        /// </summary>
        private bool _static;

        protected AgentLayer AgentLayer => _agentLayer;

        /// <summary>
        /// Assigned in Initialize. CurrentCell, CurrentCellCenter, CheckingObstacleAhead and
        /// IsOnBlockedCell fall back to zero or false while it is null.
        /// </summary>
        protected GridContainer Grid { get; private set; }

        public Transform CachedTransform => _trans;

        public float DirectionSign => _directionSign;

        /// <summary>
        /// Derived from the sign: +1 gives (1,0,0) and -1 gives (-1,0,0).
        /// </summary>
        public Vector3 FacingDirection => Vector3.right * _directionSign;

        public float Speed
        {
            get => _speed;
            set => _speed = value;
        }

        public bool BlockMovement
        {
            get => _blockMovement;
            set => _blockMovement = value;
        }

        public Bound2D MovementBound
        {
            get => _movementBound;
            set => _movementBound = value;
        }

        public LayerMask ObstacleMask => _obstacleMask;

        public bool UsingMovementBound
        {
            get => _usingMovementBound;
            set => _usingMovementBound = value;
        }

        public bool UsingUnstuck
        {
            get => _usingUnstuck;
            set => _usingUnstuck = value;
        }

        public bool UsingObstacleDetection
        {
            get => _usingObstacleDetection;
            set => _usingObstacleDetection = value;
        }

        public bool Static
        {
            get => _static;
            set => _static = value;
        }

        public Vector3 CurrentDirection
        {
            get => _currentDirection;
            set => _currentDirection = value;
        }

        public bool IsMoving
        {
            get => _isMoving;
            set
            {
                _isMoving = value;
                // Stopping replaces the last movement vector with the horizontal facing, so a sign
                // of -1 leaves CurrentDirection at (-1,0,0).
                if (!_isMoving)
                {
                    CurrentDirection = FacingDirection;
                }
            }
        }

        // Current cell position based on Grid
        public Vector3Int CurrentCell => Grid == null ? Vector3Int.zero : Grid.WorldToCell(CachedTransform.position);

        // Current center position based on Grid
        public Vector3 CurrentCellCenter => Grid == null ? Vector3Int.zero : Grid.CellToWorld(Grid.WorldToCell(CachedTransform.position));

        /// <summary>
        /// Uses a tolerance comparison. A position clamped by Bound lands exactly on XLow, so after
        /// clamping this reports true. For example, with XLow 0 and x -3, Bound sets x to 0.
        /// </summary>
        public bool ReachBoundLeft => Mathf.Approximately(_trans.position.x, _movementBound.XLow);

        public bool ReachBoundRight => Mathf.Approximately(_trans.position.x, _movementBound.XHigh);

        public bool ReachBoundTop => Mathf.Approximately(_trans.position.y, _movementBound.YHigh);

        public bool ReachBoundBottom => Mathf.Approximately(_trans.position.y, _movementBound.YLow);

        /// <summary>
        /// True if the position sits on any one of the four edges.
        /// </summary>
        public bool ReachBound => ReachBoundBottom || ReachBoundLeft || ReachBoundRight || ReachBoundTop;

        /// <summary>
        /// In seconds. Tick compares summed Time.deltaTime against it, so the stuck check runs
        /// about once per second.
        /// </summary>
        const float CheckingStuckPeriod = 1f;   // Period of time to check minion stucking regularly
        #region Interface methods implementation
        /// <summary>
        /// Must be called before any move, facing or bound method, since those read the transform,
        /// the graphic child or Grid set here.
        /// </summary>
        public virtual void Initialize(Actor actor)
        {
            Grid = SingletonMonoBehaviour<GridManager>.Instance.GetGrid(_agentLayer);

            _trans = transform;
            // Transform.Find with a plain name searches direct children only. Only this child is
            // ever rotated for facing; the root transform is not.
            _graphicTrans = _trans.Find("Graphic");
            // Starts facing right: the sign becomes +1 and the graphic gets a 180° yaw.
            SyncGraphicDirection(Vector3.right);
        }

        // Set position
        public void Teleport(Vector3 pos)
        {
            // Writes the world position directly, with no bound clamping and no grid check.
            _trans.position = pos;
        }

        public void SyncGraphicDirection(Vector3 dir)
        {
            if (_lockFacingDirection)
                return;

            // An x of exactly 0 counts as right, so a direction of (0,1,0) gives a sign of +1.
            _directionSign = dir.x < 0 ? -1 : 1;
            CurrentDirection = dir;
            // A negative sign leaves the graphic at 0° around Y, and a positive sign turns it
            // 180°.
            _graphicTrans.localRotation = Quaternion.Euler(0, _directionSign < 0 ? 0 : 180, 0);
        }

        public void FlipGraphicDirection()
        {
            if (_lockFacingDirection)
                return;

            // Only the sign and the rotation change. Unlike SyncGraphicDirection, CurrentDirection
            // is left as it was.
            _directionSign *= -1;
            _graphicTrans.localRotation = Quaternion.Euler(0, _directionSign < 0 ? 0 : 180, 0);
        }

        // Make transform facing direction
        public void LookAt(Vector3 position)
        {
            if (_lockFacingDirection)
                return;

            // Only the x of this offset decides facing. A target at the actor's own position has x
            // 0, so it faces right.
            Vector3 direction = position - CachedTransform.position;
            SyncGraphicDirection(direction);
        }

        #endregion

        // Constraint a position by the bound
        public Vector3 Bound(Vector3 position)
        {
            // Returns a clamped copy and leaves z alone. For example, with X in [0,10] and Y in
            // [-2,2], the point (12,-5) becomes (10,-2).
            if (UsingMovementBound)
            {
                position.x = Mathf.Clamp(position.x, _movementBound.XLow, _movementBound.XHigh);
                position.y = Mathf.Clamp(position.y, _movementBound.YLow, _movementBound.YHigh);
            }

            return position;
        }

        // Constraint the gameObject moving range by the current bound
        public void Bound()
        {
            // The same clamp as the Vector3 overload, written back to the transform.
            if (UsingMovementBound)
            {
                Vector3 position = _trans.position;
                position.x = Mathf.Clamp(position.x, _movementBound.XLow, _movementBound.XHigh);
                position.y = Mathf.Clamp(position.y, _movementBound.YLow, _movementBound.YHigh);
                _trans.position = position;
            }
        }

        // Constraint the gameObject moving range by the current bound
        public void Bound(Bound2D bounds)
        {
            // Uses the given bounds instead of _movementBound, but still does nothing while
            // UsingMovementBound is false.
            if (UsingMovementBound)
            {
                Vector3 position = _trans.position;
                position.x = Mathf.Clamp(position.x, bounds.XLow, bounds.XHigh);
                position.y = Mathf.Clamp(position.y, bounds.YLow, bounds.YHigh);
                _trans.position = position;
            }
        }

        // Force moving to other position regardless of the position state if it's available or not
        public int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null, bool checkingObstacle = true,
            bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear)
        {
            //cannot move
            if (Static || gameObject.CompareTag("Obstacle")
                || (checkingObstacle && !CheckingPositionAvailable(position))) return -1;

            // The refusal checks above run before z is zeroed, so the availability test sees the
            // caller's z.
            position.z = 0;

            if (!IsMoving)
                IsMoving = true;

            // Vector3.Normalize returns the zero vector when the target equals the current
            // position. SyncGraphicDirection then treats that as facing right.
            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);

            if (syncGraphicDirection)
            {
                SyncGraphicDirection(CurrentDirection);
            }

            // The onUpdate callback re-clamps the transform on every tween update, so the tween
            // cannot carry the actor outside the bound while bounding is on. The returned id
            // identifies the tween to LeanTween.
            int tweenId = LeanTween.move(gameObject, position, duration)
                .setOnComplete(onComplete)
                .setOnUpdate((float delta) => Bound()).setEase(easeType).id;

            return tweenId;
        }

        // Move to other position regardless of the position state if it's available or not using lean tween
        public int MoveTweening(Vector3 position, float duration, Action onComplete = null)
        {
            // Unlike ForceMoveTweening, this ignores Static, always runs the availability check,
            // always syncs facing and does not clamp while the tween runs.
            if (gameObject.CompareTag("Obstacle") || BlockMovement
            || !CheckingPositionAvailable(position)) return -1;

            if (!IsMoving)
                IsMoving = true;

            position.z = 0;

            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);
            SyncGraphicDirection(CurrentDirection);

            int tweenId = LeanTween.move(gameObject, position, duration)
                .setOnComplete(onComplete).id;

            return tweenId;
        }

        public int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null)
        {
            // No grid or bound check is made here. The direction is computed in local space, from
            // the local target minus the local position.
            if (gameObject.CompareTag("Obstacle") || BlockMovement) return -1;
            if (!IsMoving)
                IsMoving = true;

            localPosition.z = 0;

            CurrentDirection = Vector3.Normalize(localPosition - CachedTransform.localPosition);
            SyncGraphicDirection(CurrentDirection);

            // Wraps the callback so it receives this GameObject. A null callback is skipped.
            int tweenId = LeanTween.moveLocal(gameObject, localPosition, duration)
                .setOnComplete(() => onComplete?.Invoke(gameObject)).id;

            return tweenId;
        }

        // Decide if the position is available to move to
        public bool CheckingPositionAvailable(Vector3 position)
        {
            // Both conditions must hold. With bounding off, only the grid decides; with bounding
            // on, a free cell outside the bound still returns false.
            return Grid.IsWorldPositionAvailable(position) && (!UsingMovementBound || MovementBound.Contains(position));
        }

        // Decide if there's an obstacle in front of it
        public bool CheckingObstacleAhead()
        {
            if (Grid == null)
                return false;
            // Looks at the grid neighbour of the current position in _currentDirection. It reports
            // an obstacle when that cell is not available.
            return !Grid.IsCellAvailable(Grid.GetNeighbourDirection(_trans.position, _currentDirection));
        }

        public bool IsOnBlockedCell()
        {
            if (Grid == null)
                return false;
            // True when the cell under the transform itself is unavailable.
            return !Grid.IsCellAvailable(Grid.WorldToCell(_trans.position));
        }

        public bool MoveTo(Vector3 position)
        {
            // Both single-argument overloads pass the Speed property to the abstract versions.
            return MoveTo(position, Speed);
        }

        public bool MoveDirection(Vector3 direction)
        {
            return MoveDirection(direction, Speed);
        }

        public virtual void Tick()
        {
            if (UsingUnstuck)
            {
                // For example, frames of 0.4, 0.4 and 0.3 s reach 1.1 on the third frame. The
                // check runs, and the timer restarts at 0, so the extra 0.1 s is dropped.
                _stuckTimer += Time.deltaTime;
                if (_stuckTimer >= CheckingStuckPeriod)
                {
                    _stuckTimer = 0;
                    if (IsStuck())
                        Unstuck();
                }
            }
        }

        public virtual void CopyState(IMovementEngine movementEngine)
        {
            // Copies only BlockMovement and Speed. Flags, bounds, facing and the grid are not
            // copied.
            _blockMovement = movementEngine.BlockMovement;
            _speed = movementEngine.Speed;
        }

        #region IMethod implementation
        /// <summary>
        /// Each implementation must return whether it moved this call. Tick drives IsStuck and
        /// Unstuck.
        /// </summary>
        public abstract bool MoveTo(Vector3 position, float speed);
        public abstract bool MoveDirection(Vector3 direction, float speed);
        public abstract bool IsStuck();
        public abstract void Unstuck();
        #endregion
     }
}
