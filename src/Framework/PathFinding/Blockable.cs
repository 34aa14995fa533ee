/*
 * Marks the grid cells under a box collider as blocked and describes the ring of cells just
 * outside them. For each active grid it stores the cell rectangle the box covers, plus a "safe"
 * rectangle grown by one cell on each side and clamped to the grid. Blocking, border registration,
 * border tests and exit searches all read those stored rectangles. Bounds are computed in Awake,
 * or, when runtime recalculation is off, taken from serialized data with grids reassigned by
 * index. Disabling the object marks the covered cells movable again.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Blockable : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider2D _collider;
        [SerializeField]
        private BlockableBounds[] _blockableBounds;
        [SerializeField]
        private bool _recalculateAtRuntime = true;

        private void Awake()
        {
            if (_recalculateAtRuntime)
            {
                CalculateBlockableBounds();
            }
            else
            {
                // Serialized entry i is paired with grid container i, so the stored order must
                // match the manager's grid list.
                for (int i = 0; i < _blockableBounds.Length; i++)
                {
                    _blockableBounds[i].GridMap = SingletonMonoBehaviour<GridManager>.Instance.GridContainers[i];
                }
            }
        }

        /// <summary>
        /// Reverses InitializeBlockedCells for every stored rectangle, whether or not the cells
        /// were blocked before.
        /// </summary>
        private void OnDisable()
        {
            foreach (var bound in _blockableBounds)
            {
                bound.GridMap.SetMovableGroup(bound.TopRight, bound.BottomLeft, true);
            }
        }

        /// <summary>
        /// Only the covered rectangle is blocked; the safe ring around it stays movable.
        /// </summary>
        public void InitializeBlockedCells()
        {
            foreach (var bound in _blockableBounds)
            {
                bound.GridMap.SetMovableGroup(bound.TopRight, bound.BottomLeft, false);
            }
        }

        /// <summary>
        /// Walks the safe rectangle's perimeter, horizontal edges first, so each corner cell is
        /// added twice. Example: safe corners (2,3) and (5,6) add x 2..5 on rows 3 and 6, and y
        /// 3..6 on columns 2 and 5.
        /// </summary>
        public void InitializeBorderCells()
        {
            foreach (var bound in _blockableBounds)
            {
                var grid = bound.GridMap;
                for (int w = bound.BottomLeftSafe.x; w <= bound.TopRightSafe.x; w++)
                {
                    grid.AddObstacleBorderCell(new Vector3Int(w, bound.BottomLeftSafe.y, 0));
                    grid.AddObstacleBorderCell(new Vector3Int(w, bound.TopRightSafe.y, 0));
                }

                for (int h = bound.BottomLeftSafe.y; h <= bound.TopRightSafe.y; h++)
                {
                    grid.AddObstacleBorderCell(new Vector3Int(bound.BottomLeftSafe.x, h, 0));
                    grid.AddObstacleBorderCell(new Vector3Int(bound.TopRightSafe.x, h, 0));
                }
            }
        }

        public bool IsInside(Vector3 position)
        {
            return _collider.OverlapPoint(position);
        }

        /// <summary>
        /// True when the cell lies on the perimeter of this grid's safe rectangle. Example: with
        /// safe corners (2,3) and (5,6), (4,6) is on the top edge, while (4,5) is inside and (7,6)
        /// lies past the edge, so both of those return false.
        /// </summary>
        public bool IsOnBorder(GridContainer grid, Vector3Int cellLocation)
        {
            foreach (var bound in _blockableBounds)
            {
                if (bound.GridMap != grid)
                    continue;

                if (cellLocation.x >= bound.BottomLeftSafe.x && cellLocation.x <= bound.TopRightSafe.x)
                {
                    if (cellLocation.y == bound.BottomLeftSafe.y || cellLocation.y == bound.TopRightSafe.y)
                    {
                        return true;
                    }
                }

                if (cellLocation.y >= bound.BottomLeftSafe.y && cellLocation.y <= bound.TopRightSafe.y)
                {
                    if (cellLocation.x == bound.BottomLeftSafe.x || cellLocation.x == bound.TopRightSafe.x)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The box is taken as the collider's offset and size placed at the transform's position,
        /// without the transform's rotation or scale.
        /// </summary>
        public void CalculateBlockableBounds()
        {
            var grids = SingletonMonoBehaviour<GridManager>.Instance;
            if (grids != null)
            {
                var bounds = new System.Collections.Generic.List<BlockableBounds>();
                Vector2 offset = _collider.offset;
                Vector2 size = _collider.size;

                // Example: at position (10,4) with size (2,6), the top-right corner is (11,7) and
                // the bottom-left is (9,1).
                Vector3 position = transform.position + (Vector3)offset;
                Vector3 topRightWorld, bottomLeftWorld;
                topRightWorld = bottomLeftWorld = position;
                topRightWorld.x += size.x * 0.5f;
                topRightWorld.y += size.y * 0.5f;

                bottomLeftWorld.x -= size.x * 0.5f;
                bottomLeftWorld.y -= size.y * 0.5f;

                bounds.Clear();
                foreach (var grid in grids.GridContainers)
                {
                    // Inactive grids are skipped, so the array can hold fewer entries than the
                    // manager has grids.
                    if (!grid.gameObject.activeInHierarchy)
                        continue;

                    var blockableBounds = new BlockableBounds();
                    blockableBounds.GridMap = grid;
                    blockableBounds.TopRight = grid.WorldToCell(topRightWorld);
                    blockableBounds.BottomLeft = grid.WorldToCell(bottomLeftWorld);
                    // Safe bounds grow the covered cells by one on each side, clamped to the grid.
                    // Example: on a 20-wide grid, covered x 0..19 stays 0..19.
                    blockableBounds.TopRightSafe.x = Mathf.Clamp(blockableBounds.TopRight.x + 1, 0, grid.WithCellNumber - 1);
                    blockableBounds.TopRightSafe.y = Mathf.Clamp(blockableBounds.TopRight.y + 1, 0, grid.HeightCellNumber - 1);
                    blockableBounds.BottomLeftSafe.x = Mathf.Clamp(blockableBounds.BottomLeft.x - 1, 0, grid.WithCellNumber - 1);
                    blockableBounds.BottomLeftSafe.y = Mathf.Clamp(blockableBounds.BottomLeft.y - 1, 0, grid.HeightCellNumber - 1);
                    bounds.Add(blockableBounds);
                }

                _blockableBounds = bounds.ToArray();
            }
        }

        /// <summary>
        /// Steps from startCell in the given direction for up to six cells, remembering the last
        /// cell on this blocker's border. It returns that cell once it reaches an available cell
        /// that is not on the grid's own border, or after six steps. If a step leaves
        /// movementBound, it returns startCell.
        /// </summary>
        public Vector3Int GetExitBorderCell(GridContainer grid, Vector3Int startCell, Vector3 direction,
            Bound2D movementBound = null)
        {
            var bounds = GetBoundsByGrid(grid);
            Vector3Int previousBorderCell = startCell;
            Vector3Int currentCell = startCell;
            const int maxVerify = 6;
            for (int i = 0; i < maxVerify; i++)
            {
                var neighbour = grid.GetNeighbourDirection(currentCell, direction);
                if (movementBound != null)
                {
                    var nb = grid.CellToWorld(neighbour);
                    if (!movementBound.Contains(nb))
                    {
                        return startCell;
                    }
                }

                currentCell = neighbour;
                // startCell itself is never recorded, so if no border cell is crossed the result
                // stays startCell.
                if (currentCell != startCell && IsOnBorder(grid, currentCell))
                {
                    previousBorderCell = currentCell;
                }

                if (grid.IsCellLocationAvailable(currentCell) && !grid.IsOnBorder(currentCell))
                {
                    return previousBorderCell;
                }
            }

            return previousBorderCell;
        }

        private bool IsOnBorder(Vector3Int cell, BlockableBounds bounds)
        {
            bool isVertial = (cell.x == bounds.TopRightSafe.x || cell.x == bounds.BottomLeftSafe.x);
            if (isVertial && cell.y == bounds.TopRightSafe.y || isVertial && cell.y == bounds.BottomLeftSafe.y)
            {
                return true;
            }

            if (cell.y == bounds.TopRightSafe.y && cell.x >= bounds.BottomLeftSafe.x && cell.x <= bounds.TopRightSafe.x)
            {
                return true;
            }

            if (cell.y == bounds.BottomLeftSafe.y && cell.x >= bounds.BottomLeftSafe.x && cell.x <= bounds.TopRightSafe.x)
            {
                return true;
            }

            if (cell.x == bounds.TopRightSafe.x && cell.y >= bounds.BottomLeftSafe.y && cell.y <= bounds.TopRightSafe.y)
            {
                return true;
            }

            if (cell.x == bounds.BottomLeftSafe.x && cell.y >= bounds.BottomLeftSafe.y && cell.y <= bounds.TopRightSafe.y)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// One grid's covered rectangle in cell coordinates, plus the safe rectangle one cell
        /// larger on each side and clamped to the grid; all corners are inclusive.
        /// </summary>
        [System.Serializable]
        private class BlockableBounds
        {
            public GridContainer GridMap;
            public Vector3Int TopRight;
            public Vector3Int BottomLeft;
            public Vector3Int TopRightSafe;
            public Vector3Int BottomLeftSafe;
        }

        /// <summary>
        /// Returns the first entry for the grid, or null when that grid was inactive when the
        /// bounds were calculated.
        /// </summary>
        private BlockableBounds GetBoundsByGrid(GridContainer grid)
        {
            foreach (var bounds in _blockableBounds)
            {
                if (bounds.GridMap == grid)
                {
                    return bounds;
                }
            }

            return null;
        }
    }
}
