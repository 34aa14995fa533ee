/*
 * Moves an actor inside its movement bound: walking toward a point or along a direction, tweened
 * forced moves (knock backs, dashes), teleports, facing and obstacle checks. Drawn from its
 * implementers: BaseMovementEngine (MovementEngine, PathFinder) and the null object
 * DefaultMovementEngine.
 */
using System;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
    public interface IMovementEngine
    {
        float DirectionSign { get; }

        Vector3 FacingDirection { get; }

        float Speed { get; set; }

        bool BlockMovement { get; set; }

        Bound2D MovementBound { get; set; }

        LayerMask ObstacleMask { get; }

        bool UsingMovementBound { get; set; }

        bool UsingUnstuck { get; set; }

        bool UsingObstacleDetection { get; set; }

        bool Static { get; set; }

        Vector3 CurrentDirection { get; set; }

        bool IsMoving { get; set; }

        Vector3Int CurrentCell { get; }

        Vector3 CurrentCellCenter { get; }

        bool ReachBoundLeft { get; }

        bool ReachBoundRight { get; }

        bool ReachBoundTop { get; }

        bool ReachBoundBottom { get; }

        bool ReachBound { get; }

        void Initialize(Actor actor);

        void Teleport(Vector3 pos);

        void SyncGraphicDirection(Vector3 dir);

        void FlipGraphicDirection();

        void LookAt(Vector3 position);

        Vector3 Bound(Vector3 position);

        void Bound();

        void Bound(Bound2D bounds);

        int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null, bool checkingObstacle = true,
            bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear);

        int MoveTweening(Vector3 position, float duration, Action onComplete = null);

        int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null);

        bool CheckingPositionAvailable(Vector3 position);

        bool CheckingObstacleAhead();

        bool IsOnBlockedCell();

        bool MoveTo(Vector3 position);

        bool MoveDirection(Vector3 direction);

        bool MoveTo(Vector3 position, float speed);

        bool MoveDirection(Vector3 direction, float speed);

        bool IsStuck();

        void Unstuck();

        void Tick();

        void CopyState(IMovementEngine movementEngine);
    }
}
