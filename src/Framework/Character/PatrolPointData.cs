namespace Framework.Character 
{
    using System;
    using UnityEngine;

    [Serializable]
    public class PatrolPointData
    {
        [SerializeField] Transform _waypoint;

        // Time period at this point - actor will stay for this moment before moving to next point
        [SerializeField] float _stayDuration = 4;

        public PatrolPointData(Transform waypoint)
        {
            _waypoint = waypoint;
        }

        public PatrolPointData(Transform waypoint, float stayDuration)
        {
            _waypoint = waypoint;
            _stayDuration = stayDuration;
        }

        public float StayDuration => _stayDuration;

        public Transform Waypoint => _waypoint;
    }
}
