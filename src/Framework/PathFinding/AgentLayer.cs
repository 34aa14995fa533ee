/*
 * Kind of walker a movement engine is: each GridContainer lists the agent layers that find their
 * paths on its grid, and GridManager hands an engine the grid of its layer.
 */
namespace Framework.PathFinding
{
    public enum AgentLayer
    {
        Ground = 0
    }
}
