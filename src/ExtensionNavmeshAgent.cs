/*
 * Navigation-agent queries: whether the agent has arrived, the direction of the off-mesh link it
 * is crossing, and a random nearby point snapped onto the navmesh.
 */
using UnityEngine;
using UnityEngine.AI;


public static class ExtensionNavmeshAgent
{

    public static bool IsReachDestination(this NavMeshAgent agent)
    {
        // Arrival requires the agent to be on the navmesh with no path still being computed, so
        // remainingDistance is only trusted once a path exists.
        if (agent.isOnNavMesh && !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            return true;
        }
        return false;
    }

    public static Vector3 CurrentOffMeshLinkDirection(this NavMeshAgent agent)
    {
        return Vector3.Normalize(agent.currentOffMeshLinkData.endPos - agent.currentOffMeshLinkData.startPos);
    }

    public static bool RandomPositionInsideCircle(this NavMeshAgent agent, float radius, out Vector3 result)
    {
        Transform t = agent.transform;

        // Makes up to ten random attempts. Each attempt must find navmesh within 1 unit of its
        // candidate point. If none does, the method returns the agent's own position and false.
        for (int i = 0; i < 10; i++)
        {
            // insideUnitCircle is a Vector2, so the offset has z = 0 and lies in the XY plane.
            Vector3 randomPoint = Random.insideUnitCircle * radius;
            Vector3 sp = t.position + randomPoint;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(sp, out hit, 1.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }

        result = t.position;
        return false;
    }
}
