/*
 * Holds one walkability grid for pathfinding, sized by the serialized cell counts and tied to
 * Unity's Grid component for converting between world positions and cells. Initialize must run
 * before any other call: it builds an all-walkable table, hands it to the EpPathFinding
 * StaticGrid, and creates the set of obstacle border cells that later queries read. Callers mark
 * regions blocked or free with SetMovableGroup, tag border cells with AddObstacleBorderCell, and
 * ask about walkability either by cell or by world position. Direction queries turn a vector into
 * one of eight neighbour indices and step outward from a cell until they reach a free cell that is
 * not on a border.
 */
using System.Collections.Generic;
using EpPathFinding.cs;
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(Grid))]
    public class GridContainer : MonoBehaviour
    {
        /// <summary>
        /// Width of each of the eight direction sectors in degrees; an angle divided by this and
        /// rounded gives a neighbour index from 0 to 7.
        /// </summary>
        public const float ANGLE_STEP = 45f;
    
        /// <summary>
        /// Agent Layers use this grid
        /// </summary>
        [SerializeField] private AgentLayer[] _agentLayers; // Agent using this grid for pathfinding

        [SerializeField] private int _widthCellNumber; // Horizontal number cell of the grid
        [SerializeField] private int _heightCellNumber; // Vertical number cell of the grid

        [SerializeField] private float _cellSize;
        [SerializeField] private Vector2 _gridSize;
        [SerializeField] [HideInInspector] private Vector3 _offset = Vector3.zero;
        [SerializeField] [HideInInspector] private Grid _gridEditor;

        /// <summary>
        /// Indexed [x][y]; in this class it is only read when building _grid in Initialize.
        /// </summary>
        private bool[][] _nodes;
        private StaticGrid _grid;
        /// <summary>
        /// Cells next to obstacles. A cell in this set can still be walkable, and the direction
        /// search in GetFirstWalkableCellDirection steps past such cells.
        /// </summary>
        private HashSet<Vector3Int> _obstacleBorderCells;
        public Vector3 Offset
        {
            get { return _offset; }
        }

        public AgentLayer[] AgentLayers
        {
            get { return _agentLayers; }
        }

        public StaticGrid Grid
        {
            get { return _grid; }
        }

        public int WithCellNumber { get { return _widthCellNumber; } }
        public int HeightCellNumber { get { return _heightCellNumber; } }
        public float CellSize { get { return _cellSize; } }

        private void OnDrawGizmos()
        {
        }

        /// <summary>
        /// Every cell starts walkable (true); obstacles block cells afterwards. _gridEditor, the
        /// border set and _grid are only created here, so every query before this call has nothing
        /// to work on.
        /// </summary>
        public void Initialize()
        {
            _gridEditor = GetComponent<Grid>();
            _obstacleBorderCells = new HashSet<Vector3Int>();
            _nodes = new bool[_widthCellNumber][];
            for (int i = 0; i < _widthCellNumber; i++)
            {
                _nodes[i] = new bool[_heightCellNumber];
                for (int j = 0; j < _heightCellNumber; j++)
                {
                    _nodes[i][j] = true;
                }
            }

            _grid = new StaticGrid(_widthCellNumber, _heightCellNumber, _nodes);            
        }

        /// <summary>
        /// Maps index 0 to 7 onto the eight surrounding cells, counter-clockwise from up: 0 up
        /// (0,+1), 1 up-left, 2 left, 3 down-left, 4 down, 5 down-right, 6 right, 7 up-right. This
        /// order matches the angle measured counter-clockwise from up in GetNeighbourDirection. Any
        /// other index returns the cell unchanged.
        /// </summary>
        public Vector3Int GetNeighbourByIndex(Vector3Int cell, int index)
        {
            Vector3Int neighbour = cell;
            switch (index)
            {
                case 0:
                {
                    neighbour.y = neighbour.y + 1;
                    break;
                }
                case 7:
                {
                    neighbour.x = neighbour.x + 1;
                    neighbour.y = neighbour.y + 1;
                    break;
                }
                case 6:
                {
                    neighbour.x = neighbour.x + 1;
                    break;
                }
                case 5:
                {
                    neighbour.x = neighbour.x + 1;
                    neighbour.y = neighbour.y - 1;
                    break;
                }
                case 4:
                {
                    neighbour.y = neighbour.y - 1;
                    break;
                }
                case 3:
                {
                    neighbour.x = neighbour.x - 1;
                    neighbour.y = neighbour.y - 1;
                    break;
                }
                case 2:
                {
                    neighbour.x = neighbour.x - 1;
                    break;
                }
                case 1:
                {
                    neighbour.x = neighbour.x - 1;
                    neighbour.y = neighbour.y + 1;
                    break;
                }
            }

            return neighbour;
        }

        /// <summary>
        /// GridManager.InitializeObstacles calls this on every container before the obstacles mark
        /// their cells again.
        /// </summary>
        public void Clear()
        {
            _grid.Reset();
        }

        /// <summary>
        /// Both corners are inclusive and the loops run from bottomLeft up to topRight. Example:
        /// bottomLeft (2,3) and topRight (3,4) set four cells, while a swapped pair sets none.
        /// </summary>
        public void SetMovableGroup(Vector3Int topRight, Vector3Int bottomLeft, bool movable)
        {
            for (int i = bottomLeft.x; i <= topRight.x; i++)
            {
                for (int j = bottomLeft.y; j <= topRight.y; j++)
                {
                    _grid.SetWalkableAt(i, j, movable);
                }
            }
        }

        /// <summary>
        /// Removes the offset, then adds half a cell on x and y; OriginalToUserSpace undoes exactly
        /// this. Example: offset (1,0,0), cell size 2, position (3,3,0) gives (2,3,0), then
        /// (3,4,0); the reverse gives (4,4,0), then (3,3,0).
        /// </summary>
        public Vector3 UserToOriginalSpace(Vector3 position)
        {
            Vector3 orgPosition = position - _offset;
            orgPosition.x = orgPosition.x + _cellSize / 2;
            orgPosition.y = orgPosition.y + _cellSize / 2;

            return orgPosition;
        }
        public Vector3 OriginalToUserSpace(Vector3 position)
        {
            Vector3 userPosition = position + _offset;
            userPosition.x = userPosition.x - _cellSize / 2;
            userPosition.y = userPosition.y - _cellSize / 2;

            return userPosition;
        }

        /// <summary>
        /// Runs a jump-point search at once on the given parameters, outside the queued
        /// PathProvider route.
        /// </summary>
        public List<GridPos> FindPath(JumpPointParam param)
        {
            return JumpPointFinder.FindPath(param);
        }

        public bool IsCellAvailable(Vector3Int cellPos)
        {
            return _grid.IsWalkableAt(cellPos.x, cellPos.y);
        }

        /// <summary>
        /// The cell comes from Unity's Grid, so it depends on that component's cell size and
        /// origin, not on _cellSize.
        /// </summary>
        public bool IsWorldPositionAvailable(Vector3 position)
        {
            var cellPos = WorldToCell(position);
            return _grid.IsWalkableAt(cellPos.x, cellPos.y);
        }

        public bool IsCellLocationAvailable(Vector3Int position)
        {
            return _grid.IsWalkableAt(position.x, position.y);
        }

        public Vector3Int WorldToCell(Vector3 position)
        {
            return _gridEditor.WorldToCell(position);
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return _gridEditor.CellToWorld(cell);
        }
        
        /// <summary>
        /// z is fixed at 0 because GridPos has only x and y.
        /// </summary>
        public Vector3 CellToWorld(GridPos point)
        {
            return _gridEditor.CellToWorld(new Vector3Int(point.x, point.y, 0));
        }

        public Bounds GetBoundsLocal(Vector3Int cellPosition)
        {
            return _gridEditor.GetBoundsLocal(cellPosition);
        }

        public bool IsNeighbour(Vector3 pos1, Vector3 pos2)
        {
            Vector3Int cell1 = WorldToCell(pos1);
            Vector3Int cell2 = WorldToCell(pos2);
            return IsNeighbour(cell1, cell2);
        }

        /// <summary>
        /// True for the eight cells of the 3x3 block around cell1, ignoring z; a cell is not its
        /// own neighbour. Example: (2,2) and (3,1) give disX 1 and disY 1, so true; (2,2) and (4,2)
        /// give disX 2, so false.
        /// </summary>
        public bool IsNeighbour(Vector3Int cell1, Vector3Int cell2)
        {
            int disX = Mathf.Abs(cell1.x - cell2.x);
            int disY = Mathf.Abs(cell1.y - cell2.y);
            if (disX == 0 && disY == 0)
                return false;

            return (disX == 0 || disX == 1) && (disY == 0 || disY == 1);
        }

        /// <summary>
        /// The angle from world up becomes a 0 to 360 counter-clockwise angle. The cross product's
        /// z is minus direction.x, so directions pointing to positive x get 360 minus the angle.
        /// Example: (1,0,0) gives 90, flipped to 270, and 270/45 = 6, the right neighbour. (1,1,0)
        /// gives 45, then 315, which is index 7 (up-right). The % 8 turns an angle near 360, such
        /// as 350 rounding to 8, into index 0 (up).
        /// </summary>
        public Vector3Int GetNeighbourDirection(Vector3 position, Vector3 direction)
        {
            var cell = WorldToCell(position);
            float angle = Vector3.Angle(Vector3.up, direction);
            if (Vector3.Cross(Vector3.up, direction).z < 0)
            {
                angle = 360 - angle;
            }
            int index = Mathf.RoundToInt(angle / ANGLE_STEP) % 8;
            var neighbour = GetNeighbourByIndex(cell, index);
            return neighbour;
        }
        /// <summary>
        /// Uses the same angle logic for a cell. Vector2.Angle drops z, so only the x and y of
        /// direction matter.
        /// </summary>
        public Vector3Int GetNeighbourDirection(Vector3Int cell, Vector3 direction)
        {
            float angle = Vector2.Angle(Vector3.up, direction);
            if (Vector3.Cross(Vector3.up, direction).z < 0)
            {
                angle = 360 - angle;
            }
        
            int index = Mathf.RoundToInt(angle / ANGLE_STEP) % 8;
            var neighbour = GetNeighbourByIndex(cell, index);
            return neighbour;
        }

        /// <summary>
        /// Steps from startCell one neighbour at a time in direction, for up to maxPathLength
        /// steps. lastCell remembers the latest border cell passed. At the first cell that is
        /// walkable and not on a border, the method returns that remembered border cell, not the
        /// free cell. If no border cell was met, it returns startCell. Example: start (0,0),
        /// direction right, border at (1,0), free at (2,0): step one records (1,0), and step two
        /// returns (1,0).
        /// </summary>
        public Vector3Int GetFirstWalkableCellDirection(Vector3Int startCell, Vector3 direction, int maxPathLength = 20)
        {
            var cell = startCell;
            var lastCell = startCell;
            for (int i = 0; i < maxPathLength; i++)
            {
                cell = GetNeighbourDirection(cell, direction);
                if (cell != startCell && IsOnBorder(cell))
                {
                    lastCell = cell;
                }

                if (IsCellLocationAvailable(cell) && !IsOnBorder(cell))
                    return lastCell;
            }
            return lastCell;
        }

        public Vector3Int GetRandomWalkableCellAround(Vector3Int center, int cellRange)
        {
            var xLeft = Mathf.Clamp(center.x - cellRange, 0, _widthCellNumber - 1);
            var xRight = Mathf.Clamp(center.x + cellRange, 0, _widthCellNumber - 1);
            var yRight = Mathf.Clamp(center.y - cellRange, 0, _heightCellNumber - 1);
            var yLeft = Mathf.Clamp(center.y - cellRange, 0, _heightCellNumber - 1);

            for (int i = xLeft; i <= xRight; i++)
            {
                for (int j = yRight; j <= yLeft; j++)
                {

                }
            }
            
            return center;
        }

        /// <summary>
        /// Checks only the single adjacent cell in that direction, not cells further along.
        /// </summary>
        public bool IsWalkableCellDirection(Vector3Int cell, Vector3 direction)
        {
            var dirCell = GetNeighbourDirection(cell, direction);
            return _grid.IsWalkableAt(dirCell.x, dirCell.y);
        }

        /// <summary>
        /// A cell that is already blocked is not recorded, so the set only takes cells that are
        /// walkable when added; blocking a cell later does not remove it.
        /// </summary>
        public void AddObstacleBorderCell(Vector3Int cell)
        {
            if (!IsCellLocationAvailable(cell))
                return;
            
            if (_obstacleBorderCells.Contains(cell))
            {
                return;
            }
            _obstacleBorderCells.Add(cell);
        }
        
        /// <summary>
        /// Removing a cell that is not in the set does nothing.
        /// </summary>
        public void RemoveObstacleBorderCell(Vector3Int cell)
        {
            _obstacleBorderCells.Remove(cell);
        }

        public bool IsOnBorder(Vector3Int cell)
        {
            return _obstacleBorderCells.Contains(cell);
        }
        
        /// <summary>
        /// Takes the x from Unity's Grid and subtracts half of _cellSize.
        /// </summary>
        public float GetCellXLeft(Vector3Int cell)
        {
            return CellToWorld(cell).x - _cellSize / 2;
        }
    }
}
