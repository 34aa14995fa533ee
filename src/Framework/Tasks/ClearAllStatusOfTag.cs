/*
 * Clears all statuses from nearby objects that have a given tag. Begin scans a circle on a layer
 * mask into a fixed buffer and calls ClearAllStatus on the StatusEngine of each tagged hit. It
 * completes in the same call.
 */
using System;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using UnityEngine;
using Framework.Status;

namespace Framework.Tasks
{
    public class ClearAllStatusOfTag : Task
    {
        [SerializeField, Tag] private string _tag;
        [SerializeField] private LayerMask _layerMask;
        [SerializeField, Range(0f, 20f)] private float _radius;
        [SerializeField, Range(0, 10)] private int _maxNumber = 3;

        /// <summary>
        /// Sized in UnityAwake from _maxNumber (0 to 10), which caps how many objects one scan can
        /// reach.
        /// </summary>
        private Collider2D[] _hits;

        public override void UnityAwake()
        {
            base.UnityAwake();
            _hits = new Collider2D[_maxNumber];
        }

        public override void Begin()
        {
            base.Begin();
            // The non-alloc query leaves old entries past the returned count in place, and the
            // loop below walks the full buffer. The buffer is therefore nulled first so last run's
            // hits are not cleared again.
            for (int i = 0; i < _hits.Length; i++) {
                _hits[i] = null;
            }

            int count = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _hits, _layerMask);
            if (count > 0) {
                for (int i = 0; i < _hits.Length; i++) {
                    var item = _hits[i];
                    if (item != null && item.CompareTag(_tag)) {
                        StatusEngine targetEngine = item.GetComponent<StatusEngine>();
                        if (targetEngine != null) {
                            targetEngine.ClearAllStatus();
                        }
                    }
                }
            }

            IsCompleted = true;
        }
    }
}
