/*
 * Sets a transform's world Y to a random value from _minY to _maxY, keeping X and Z, then
 * completes. The float Random.Range includes both ends.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class RandomY : Task
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private float _minY;
        [SerializeField] private float _maxY;

        public override void Begin()
        {
            base.Begin();
            Vector3 dest = _transform.position;
            dest.y = UnityEngine.Random.Range(_minY, _maxY);
            _transform.position = dest;
            IsCompleted = true;
        }
    }
}
