/*
 * Places a transform at a random offset inside a 2D bound, measured from its parent's origin, then
 * completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class RandomOffsetInBound : Task
    {
        [SerializeField] private Transform _trans;
        [SerializeField] private Bound2D _offsetBound;

        public override void Begin()
        {
            base.Begin();
            // Resetting first makes each offset relative to the parent instead of piling onto the
            // previous one.
            _trans.localPosition = Vector3.zero;
            var randomPoint = MathUtils.RandomPointInBound2D(_offsetBound);
            var dest = _trans.position + randomPoint;
            _trans.position = dest;

            IsCompleted = true;
        }
    }
}
