// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshHit, OffMeshLinkData): there is no baked
// navigation mesh, so an agent is never on one and sampling a position finds nothing.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public struct OffMeshLinkData
    {
        private Vector3 m_StartPos;
        private Vector3 m_EndPos;

        public Vector3 startPos { get { return m_StartPos; } }
        public Vector3 endPos { get { return m_EndPos; } }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            return false;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float stoppingDistance { get; set; }
        public bool isOnNavMesh { get { return false; } }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return float.PositiveInfinity; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
    }
}
