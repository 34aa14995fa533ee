namespace Framework.Character 
{
    using EpPathFinding.cs;
    using System.Collections.Generic;
    using UnityEngine;
    using Framework.PathFinding;
    using TelraNor.Util;

    public class PathFinder : BaseMovementEngine
    {
        private Actor _actor;
        private GridPos _startCell;
        private GridPos _endCell;
        private GridPos _currentTargetCell;
        private Vector3 _destination;   // Cache the destination to move in tempDestination

        /// A copy of destination, if stuck at obstacle, we'll detect other way
        private Vector3 _tmpDestination;
        private int _currentIndex;                      // Keep track of the current position in the path table
        private List<GridPos> _path;                    // Cached path computed
        private bool _avoidingObstacle;                 // Is avoiding obstacle

        private Blockable _currentObstacle;             // detected normal obstacle (neutral object)
        private RaycastHit2D[] _hits;                   // For monitoring obstacle

        private Vector3 _lastGoodPosition;              // For smoothing the movement

        private bool _waitPath = false;

        public List<GridPos> Path
        {
            get => _path;
        }

        public override void Initialize(Actor actor)
        {
            base.Initialize(actor);
            _actor = actor;
            _startCell = new GridPos();
            _endCell = new GridPos();
            _hits = new RaycastHit2D[1];
        }

        private void OnDisable()
        {
            ResetPath();
        }

        private void ResetPath()
        {
            _avoidingObstacle = false;
            _path = null;
            _currentIndex = 0;
        }

        #region IMethod implementation
        // Direct move to the direction - no bother the pathfinding things - used for support skill
        public override bool MoveDirection(Vector3 direction, float speed)
        {
            if (BlockMovement) return false;

            if (!IsMoving)
                IsMoving = true;
            // Handle normally
            direction.z = 0;
            CurrentDirection = Vector3.Normalize(direction);
            SyncGraphicDirection(CurrentDirection);

            if (!IsOnBlockedCell())
            {
                _lastGoodPosition = CachedTransform.position;
            }
            CachedTransform.Translate(CurrentDirection * Time.deltaTime * speed);

            Bound();

            return true;
        }

        public override bool MoveTo(Vector3 position, float speed)
        {
            // If current position is obstacle then MOVE OUT FROM THIS POSITION
            if (BlockMovement || _waitPath)
                return false;
             
            // Check if the position is out of bound then adjust it
            position = Bound(position);
            position.z = 0;
             
            if (!IsMoving)
                IsMoving = true;

            // Get direction to the position
            Vector3 desDirection = Vector3.Normalize(position - CachedTransform.position);
            desDirection.z = 0;

            // We are on the path
            if (!_avoidingObstacle)
            {
                // Handle obstacle avoiding if there's entity blocked (in case of moving in direction front of that entity(obstacle) or current position is blocked)
                bool blocked = !Grid.IsWalkableCellDirection(CurrentCell, desDirection) || IsOnBlockedCell();
                if (blocked)
                {
                    // Performing raycast range -> from cell that entity stands to the position it should stop
                    float distance = _actor.Width + Grid.CellSize * 2;
                    int c = Physics2D.RaycastNonAlloc(CachedTransform.position, desDirection, _hits, distance, (int)ObstacleMask);

                    // Raycast results - one last entity is detected as obstacle
                    if (c > 0)
                    {
                        _currentObstacle = _hits[0].collider.GetComponent<Blockable>();

                        GridPos exitCell;

                        Vector3Int current = CurrentCell;
                        _startCell = new GridPos(current.x, current.y);

                        Vector3Int obstacleCell = Grid.WorldToCell(position);
                        bool onBorder = _currentObstacle.IsOnBorder(Grid, obstacleCell);

                        // Find the cell that entity stands to avoid obstacle
                        if (!onBorder)
                        {
                            obstacleCell = _currentObstacle.GetExitBorderCell(Grid, current, desDirection, null);
                        }

                        exitCell = new GridPos(obstacleCell.x, obstacleCell.y);
                        GridManager instance = SingletonMonoBehaviour<GridManager>.Instance;
                        bool canRequest = instance.RequestPath(GetInstanceID(), AgentLayer, _startCell, exitCell, OnFindingPathComplete);

                        if (canRequest)
                        {
                            _destination = position;
                            _avoidingObstacle = true;                //need to create other path around the obstacle, activate that path
                        }
                        else
                        {
                            _avoidingObstacle = false;
                            _waitPath = true; // wait for next request until stop it. don't move anymore
                        }
                    }
                    else
                    {
                        _avoidingObstacle = false;
                    }
                }
            }

            #region Handle normally
            if (!_avoidingObstacle)
            {
                _destination = position;

                if (UsingMovementBound)
                {
                    Bound();
                }

                CurrentDirection = desDirection;
                SyncGraphicDirection(CurrentDirection);

                if (!IsOnBlockedCell())
                {
                    _lastGoodPosition = CachedTransform.position;
                }

                CachedTransform.position = Vector3.MoveTowards
                    (CachedTransform.position, position, Time.deltaTime * speed);
            }
            // We are on blocked cell and can't move to position because there's normal obstacle blocking the way (neutral)
            else if (_path != null && _currentIndex < _path.Count)
            {
                // Take a step towards the next cell in the path
                if (ExtensionVector3.Compare(CachedTransform.position, _tmpDestination))
                {
                    // But if at last cell, we're done
                    if (_currentIndex == _path.Count - 1)
                    {
                        ResetPath();
                    }
                    else
                    {
                        _currentIndex++;
                        _currentTargetCell = _path[_currentIndex];

                        _tmpDestination = Grid.CellToWorld(_currentTargetCell);
                    }
                }
                else
                {
                    _lastGoodPosition = CachedTransform.position;
                    CachedTransform.position = Vector3.MoveTowards
                        (CachedTransform.position, _tmpDestination, Time.deltaTime * speed);

                    // Update graphic direction
                    CurrentDirection = Vector3.Normalize(CachedTransform.position - _lastGoodPosition);
                    SyncGraphicDirection(CurrentDirection);
                }
            }
            else
            {
                ResetPath();
            }
            #endregion

            Bound();

            return true;
        }

        private void OnFindingPathComplete(List<GridPos> path)
        {
            _path = path;
            _currentIndex = 0;

            _tmpDestination = CachedTransform.position;
            _waitPath = false;

            // Only find in bound
            if (UsingMovementBound && path != null)
            {
                for (int i = path.Count - 1; i >= 0; i--)
                {
                    Vector3 pos = Grid.CellToWorld(path[i]);
                    if (!MovementBound.Contains(pos))
                    {
                        path.RemoveAt(i);
                    }
                }
            }

            if (_path != null && _path.Count > 0)
            {
                _currentTargetCell = _path[0];
                _tmpDestination = Grid.CellToWorld(_currentTargetCell);
            }
            else
            {
                _avoidingObstacle = false;
            }
        }

        // When we move, we can only stuck on moving obstacle
        public override bool IsStuck()
        {
            if (_currentObstacle == null || _avoidingObstacle)
                return false;

            return _currentObstacle.IsInside(_actor.CachedTransform.position);
        }

        public override void Unstuck()
        {
            // Teleport minion to outside
            Vector3 pos = new Vector3(MovementBound.XHigh, MovementBound.Center.y, 0);
            _destination = pos;
            Teleport(pos);
        }
        #endregion
    }
}
