// Stand-in for EpPathFinding.cs (grid path finding): a walkability grid and a real A* search on it. The
// jump-point finder returns the same full A* path (every cell from start to end).
using System;
using System.Collections.Generic;

namespace EpPathFinding.cs
{
    public enum DiagonalMovement
    {
        Always,
        Never
    }

    public enum HeuristicMode
    {
        EUCLIDEAN,
        CHEBYSHEV
    }

    public struct GridPos : IEquatable<GridPos>
    {
        public int x;
        public int y;

        public GridPos(int iX, int iY)
        {
            x = iX;
            y = iY;
        }

        public static GridPos zero
        {
            get { return new GridPos(0, 0); }
        }

        public bool Equals(GridPos other) { return x == other.x && y == other.y; }
        public override bool Equals(object obj) { return obj is GridPos p && Equals(p); }
        public override int GetHashCode() { return unchecked(x * 397 ^ y); }
        public static bool operator ==(GridPos a, GridPos b) { return a.Equals(b); }
        public static bool operator !=(GridPos a, GridPos b) { return !a.Equals(b); }
        public override string ToString() { return "(" + x + "," + y + ")"; }
    }

    public abstract class BaseGrid
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        public abstract bool IsWalkableAt(int iX, int iY);
        public abstract bool SetWalkableAt(int iX, int iY, bool iWalkable);
        public abstract void Reset();

        public bool IsInside(int iX, int iY)
        {
            return iX >= 0 && iX < width && iY >= 0 && iY < height;
        }
    }

    // Walkability per cell; the matrix is indexed [x][y] (width arrays of height cells). Cells outside the grid are
    // not walkable.
    public class StaticGrid : BaseGrid
    {
        private readonly bool[,] walkable;

        public StaticGrid(int iWidth, int iHeight, bool[][] iMatrix = null)
        {
            width = iWidth;
            height = iHeight;
            walkable = new bool[Math.Max(iWidth, 0), Math.Max(iHeight, 0)];
            for (int x = 0; x < iWidth; x++)
            {
                for (int y = 0; y < iHeight; y++)
                {
                    walkable[x, y] = iMatrix != null && x < iMatrix.Length && iMatrix[x] != null
                        && y < iMatrix[x].Length && iMatrix[x][y];
                }
            }
        }

        public override bool IsWalkableAt(int iX, int iY)
        {
            return IsInside(iX, iY) && walkable[iX, iY];
        }

        public override bool SetWalkableAt(int iX, int iY, bool iWalkable)
        {
            if (!IsInside(iX, iY)) return false;
            walkable[iX, iY] = iWalkable;
            return true;
        }

        // Clears what a search left on the grid (this grid keeps no search state, so walkability stays as set).
        public override void Reset()
        {
        }
    }

    public abstract class ParamBase
    {
        protected ParamBase(BaseGrid iGrid, GridPos iStartPos, GridPos iEndPos, DiagonalMovement iDiagonalMovement,
            HeuristicMode iMode)
        {
            SearchGrid = iGrid;
            StartPos = iStartPos;
            EndPos = iEndPos;
            DiagonalMovement = iDiagonalMovement;
            HeuristicMode = iMode;
        }

        public BaseGrid SearchGrid { get; protected set; }
        public GridPos StartPos { get; protected set; }
        public GridPos EndPos { get; protected set; }
        public DiagonalMovement DiagonalMovement { get; set; }
        public HeuristicMode HeuristicMode { get; set; }

        // New start and end; the grid is replaced only when one is given.
        public void Reset(GridPos iStartPos, GridPos iEndPos, BaseGrid iSearchGrid = null)
        {
            StartPos = iStartPos;
            EndPos = iEndPos;
            if (iSearchGrid != null)
            {
                SearchGrid = iSearchGrid;
            }
        }
    }

    public class AStarParam : ParamBase
    {
        public float Weight { get; set; }

        public AStarParam(BaseGrid iGrid, GridPos iStartPos, GridPos iEndPos, float iWeight,
            DiagonalMovement iDiagonalMovement = DiagonalMovement.Always, HeuristicMode iMode = HeuristicMode.EUCLIDEAN)
            : base(iGrid, iStartPos, iEndPos, iDiagonalMovement, iMode)
        {
            Weight = iWeight;
        }
    }

    public class JumpPointParam : ParamBase
    {
        public JumpPointParam(BaseGrid iGrid, GridPos iStartPos, GridPos iEndPos,
            DiagonalMovement iDiagonalMovement = DiagonalMovement.Always, HeuristicMode iMode = HeuristicMode.EUCLIDEAN)
            : base(iGrid, iStartPos, iEndPos, iDiagonalMovement, iMode)
        {
        }
    }

    public static class AStarFinder
    {
        // Path from start to end, both included; empty when there is none (no grid, end blocked or unreachable).
        public static List<GridPos> FindPath(AStarParam iParam)
        {
            if (iParam == null) return new List<GridPos>();
            return GridSearch.Run(iParam.SearchGrid, iParam.StartPos, iParam.EndPos, iParam.DiagonalMovement,
                iParam.HeuristicMode, iParam.Weight);
        }
    }

    public static class JumpPointFinder
    {
        public static List<GridPos> FindPath(JumpPointParam iParam)
        {
            if (iParam == null) return new List<GridPos>();
            return GridSearch.Run(iParam.SearchGrid, iParam.StartPos, iParam.EndPos, iParam.DiagonalMovement,
                iParam.HeuristicMode, 1f);
        }
    }

    internal static class GridSearch
    {
        private static readonly int[] StepX = { 0, 1, 0, -1, 1, 1, -1, -1 };
        private static readonly int[] StepY = { 1, 0, -1, 0, 1, -1, -1, 1 };
        private static readonly float Diagonal = (float)Math.Sqrt(2.0);

        public static List<GridPos> Run(BaseGrid grid, GridPos start, GridPos end, DiagonalMovement diagonal,
            HeuristicMode mode, float weight)
        {
            var path = new List<GridPos>();
            if (grid == null || !grid.IsInside(start.x, start.y) || !grid.IsInside(end.x, end.y)) return path;
            if (start == end)
            {
                path.Add(start);
                return path;
            }
            if (!grid.IsWalkableAt(end.x, end.y)) return path;
            if (weight <= 0f) weight = 1f;

            var cost = new Dictionary<GridPos, float> { { start, 0f } };
            var parent = new Dictionary<GridPos, GridPos>();
            var closed = new HashSet<GridPos>();
            var open = new PriorityQueue<GridPos, (float, float)>();
            open.Enqueue(start, (weight * Heuristic(start, end, mode), 0f));
            int steps = diagonal == DiagonalMovement.Never ? 4 : 8;

            while (open.Count > 0)
            {
                var current = open.Dequeue();
                if (!closed.Add(current)) continue;
                if (current == end)
                {
                    var node = end;
                    path.Add(node);
                    while (parent.TryGetValue(node, out node))
                    {
                        path.Add(node);
                    }
                    path.Reverse();
                    return path;
                }

                float g = cost[current];
                for (int i = 0; i < steps; i++)
                {
                    var next = new GridPos(current.x + StepX[i], current.y + StepY[i]);
                    if (closed.Contains(next) || !grid.IsWalkableAt(next.x, next.y)) continue;
                    float ng = g + (i < 4 ? 1f : Diagonal);
                    float old;
                    if (cost.TryGetValue(next, out old) && old <= ng) continue;
                    cost[next] = ng;
                    parent[next] = current;
                    float h = weight * Heuristic(next, end, mode);
                    open.Enqueue(next, (ng + h, h));
                }
            }
            return path;
        }

        private static float Heuristic(GridPos a, GridPos b, HeuristicMode mode)
        {
            int dx = Math.Abs(a.x - b.x);
            int dy = Math.Abs(a.y - b.y);
            if (mode == HeuristicMode.CHEBYSHEV) return Math.Max(dx, dy);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
