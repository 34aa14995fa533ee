/*
 * A shared do-nothing movement engine that can stand wherever an IMovementEngine is required. It
 * reports a static, blocked engine with zero speed, and it refuses every move with false or -1.
 * Each setter except MovementBound discards its value, so every other property always reads the
 * same constant.
 */
using System;
using UnityEngine;
using Framework.PathFinding;
using TelraNor.Util;

namespace Framework.Character 
{
    public class DefaultMovementEngine : IMovementEngine
    {
        /// <summary>
        /// The constructor is private, so this field holds the only instance. Every holder shares
        /// it, including its MovementBound.
        /// </summary>
        public static readonly IMovementEngine NullMovement = new DefaultMovementEngine();

        /// <summary>
        /// The only state that can change. It starts as a new Bound2D and is replaced by the
        /// MovementBound setter.
        /// </summary>
        private Bound2D _bounds;

        private DefaultMovementEngine()
        {
            _bounds = new Bound2D();
        }

        public float DirectionSign => -1;

        public Vector3 FacingDirection => Vector3.right;

        /// <summary>
        /// The setter discards the value, so Speed stays 0 after any assignment.
        /// </summary>
        public float Speed { get => 0; set { } }

        /// <summary>
        /// Always blocked. The setters of the flags below also discard their values.
        /// </summary>
        public bool BlockMovement { get => true; set { } }

        public Bound2D MovementBound { get => _bounds; set => _bounds = value; }

        public LayerMask ObstacleMask => 0;

        public bool UsingMovementBound { get => false; set { } }

        public bool UsingUnstuck { get => false; set { } }

        public bool UsingObstacleDetection { get => false; set { } }

        public bool Static { get => true; set { } }

        public Vector3 CurrentDirection { get => Vector3.zero; set { } }

        public bool IsMoving { get => false; set { } }

        public void Initialize(Actor actor) { }

        public Vector3Int CurrentCell => Vector3Int.zero;

        public Vector3 CurrentCellCenter => Vector3.zero;

        public bool ReachBoundLeft => false;

        public bool ReachBoundRight => false;

        public bool ReachBoundTop => false;

        public bool ReachBoundBottom => false;

        public bool ReachBound => false;

        public void Teleport(Vector3 pos) { }

        public void SyncGraphicDirection(Vector3 dir) { }

        public void FlipGraphicDirection() { }

        public void LookAt(Vector3 position) { }

        /// <summary>
        /// Returns the input unchanged. This matches UsingMovementBound always being false.
        /// </summary>
        public Vector3 Bound(Vector3 position)
        {
            return position;
        }

        public void Bound() { }

        public void Bound(Bound2D bounds) { }

        /// <summary>
        /// Each tween method returns -1, which is the value BaseMovementEngine uses for a refused
        /// move.
        /// </summary>
        public int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null,
            bool checkingObstacle = true, bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear)
        {
            return -1;
        }

        public int MoveTweening(Vector3 position, float duration, Action onComplete = null)
        {
            return -1;
        }

        public int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null)
        {
            return -1;
        }

        /// <summary>
        /// No position ever counts as available.
        /// </summary>
        public bool CheckingPositionAvailable(Vector3 position)
        {
            return false;
        }

        public bool CheckingObstacleAhead()
        {
            return false;
        }

        public bool IsOnBlockedCell()
        {
            return false;
        }

        public bool MoveTo(Vector3 position)
        {
            return false;
        }

        public bool MoveDirection(Vector3 direction)
        {
            return false;
        }

        /// <summary>
        /// Both do nothing. CopyState ignores the source engine.
        /// </summary>
        public virtual void Tick() { }

        public virtual void CopyState(IMovementEngine movementEngine) { }
        #region IMethod implementation
        public bool MoveTo(Vector3 position, float speed)
        {
            return false;
        }

        public bool MoveDirection(Vector3 direction, float speed)
        {
            return false;
        }

        public bool IsStuck()
        {
            return false;
        }

        public void Unstuck() { }
        #endregion
    }
}
