namespace Framework.Character 
{
    using PathFinding;
    using UnityEngine;
    using TelraNor.Util;

    // Basic type of movement engine dealing with normal way
    [DisallowMultipleComponent]
    public class MovementEngine : BaseMovementEngine
    {
        private const float MOVE_Y_MUL = 1f;    // Multiplier applied to vertical movement

        private RaycastHit2D[] _hits;   // For monitoring obstacle
        private float _width;           // Minion's width
        private Vector3 _lastGoodPos;   // Make a tiny movement bounce

        public override void Initialize(Actor actor)
        {
            base.Initialize(actor);
            _width = actor.Width;
            _hits = new RaycastHit2D[1];
        }

        #region IMethod implementation
        public override bool MoveTo(Vector3 position, float speed)
        {
            if (BlockMovement)
                return false;

            if (ExtensionVector3.Compare(CachedTransform.position, position))
                return false;
            if (!IsMoving)
                IsMoving = true;

            // Transform own position to the new position
            position = Bound(position);
            position.z = 0;
            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);

            // Check obstacle ahead
            if (UsingObstacleDetection && DetectObstacle(speed))
                return false;

            // Update current direction
            if (!IsOnBlockedCell())
            {
                _lastGoodPos = CachedTransform.position;
            }
            CachedTransform.position = Vector3.MoveTowards
                (CachedTransform.position, position, Time.deltaTime * speed);
            CurrentDirection = Vector3.Normalize(CachedTransform.position - _lastGoodPos);
            SyncGraphicDirection(CurrentDirection);

            return true;
        }

        public override bool MoveDirection(Vector3 direction, float speed)
        {
            if (BlockMovement)
                return false;
            if (ExtensionVector3.Compare(direction, Vector3.zero))
                return false;
            if (!IsMoving)
                IsMoving = true;

            direction.z = 0;
            CurrentDirection = Vector3.Normalize(direction);
            SyncGraphicDirection(CurrentDirection);
            // Check obstacle ahead
            if (UsingObstacleDetection && DetectObstacle(speed))
                return false;
            
            Vector3 dir = CurrentDirection;

            dir.y *= MOVE_Y_MUL;

            if (!IsOnBlockedCell())
            {
                _lastGoodPos = CachedTransform.position;
            }
            CachedTransform.Translate(dir * Time.deltaTime * speed);

            // Adjust bound
            Bound();

            return true;
        }
        #endregion

        public bool DetectObstacle(float speed)
        {
            if (Grid.IsWalkableCellDirection(CurrentCell, CurrentDirection))
                return false;

            // Calculate detecting obstacle range
            float distance = _width / 2 + speed / 10 + Grid.CellSize / 2;
            int c = Physics2D.CircleCastNonAlloc(CachedTransform.position, 0.1f, CurrentDirection, _hits, distance, (int)ObstacleMask);

            if (c > 0) {
                var raycastHit = _hits[0];
                if (raycastHit.distance <= 0.1f)
                {
                    return true;
                }
            }
            
            return false;
        }

        // If minion don't move at all or move so slowly, he would stuck at one position
        public override bool IsStuck()
        {
            return SingletonMonoBehaviour<GridManager>.Instance.IsInsideObstacle(CachedTransform.position);
        }

        // A solution to get minion out of stuck state
        public override void Unstuck()
        {
            // Teleport minion to outside
            Vector3 pos = new Vector3(MovementBound.XHigh, MovementBound.Center.y, 0);
            Teleport(pos);
        }
    }
}
