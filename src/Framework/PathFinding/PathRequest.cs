/*
 * Carries one request's id, start and end cells, priority and reusable A* parameters. GridManager
 * pools these objects and refills them with Set instead of creating new ones.
 */
using EpPathFinding.cs;

namespace Framework.PathFinding
{
    public class PathRequest
    {
        /// <summary>
        /// The id changes only through a constructor or Set.
        /// </summary>
        public int RequestId { get; private set; }
        public GridPos StartCell;
        public GridPos EndCell;
        public ParamBase Param;
        public float Priority;

        public PathRequest(int requestId)
        {
            RequestId = requestId;
            // The A* parameters start with no grid, zero cells, no diagonal moves and the
            // Chebyshev heuristic; Set later supplies the cells and the grid.
            Param = new AStarParam(null, GridPos.zero, GridPos.zero, 1f, DiagonalMovement.Never, HeuristicMode.CHEBYSHEV);
        }

        public PathRequest(
            int requestId,
            GridContainer grid,
            GridPos startCell,
            GridPos endCell,
            float priority)
        {
            RequestId = requestId;
            StartCell = startCell;
            EndCell = endCell;
            Param = new AStarParam(null, startCell, endCell, 1f, DiagonalMovement.Never, HeuristicMode.CHEBYSHEV);
            Priority = priority;
        }

        public void Set(
            int requestId,
            GridContainer grid,
            GridPos startCell,
            GridPos endCell,
            float priority)
        {
            RequestId = requestId;
            StartCell = startCell;
            EndCell = endCell;
            // Reuses the existing parameter object and passes the container's StaticGrid as the
            // search grid.
            Param.Reset(startCell, endCell, grid.Grid);
            Priority = priority;
        }
    }
}
