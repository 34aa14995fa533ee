/*
 * Finds colliders on a layer mask inside a circle around this object and gives each one's
 * StatusEngine a list of status prefabs. With a zero period this happens once and the task
 * completes in Begin. With a positive period, Run repeats it every period seconds and this class
 * sets no completion.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Status;

namespace Framework.Tasks
{
    public class ApplyStatus : Task
    {
        [SerializeField] private LayerMask _targetLayerMask;
        [SerializeField, Range(0, 50f)] private float _hitRadius = 1f;
        [SerializeField, Range(0, 10f)] private float _period;
        [SerializeField] private int _targetNumber = 1;
        [SerializeField] private GameObject[] _statuses;

        /// <summary>
        /// Sized once in UnityAwake from _targetNumber, so at most that many colliders are affected
        /// per application.
        /// </summary>
        private Collider2D[] _targets;
        private float _timer;

        public override void UnityAwake()
        {
            base.UnityAwake();
            _targets = new Collider2D[_targetNumber];
        }

        public override void Begin()
        {
            base.Begin();
            if (_period == 0) {
                Apply();
                IsCompleted = true;
            } else {
                _timer = 0;
            }

        }

        public override void Run()
        {
            base.Run();
            if (_period > 0) {
                _timer += Time.deltaTime;
                // The timer resets to zero instead of subtracting the period, so leftover time is
                // dropped. With a period of 0.5 and 0.2 s frames it fires at 0.6, then again at
                // 1.2.
                if (_timer >= _period) {
                    Apply();
                    _timer = 0;
                }
            }
        }

        private void Apply()
        {
            int numCollider = Physics2D.OverlapCircleNonAlloc(transform.position, _hitRadius, _targets, _targetLayerMask);

            if (numCollider > 0) {
                for (int i = 0; i < numCollider; i++) {
                    Collider2D collider = _targets[i];
                    if (collider != null) {
                        StatusEngine statusEngine = collider.GetComponent<StatusEngine>();
                        if (statusEngine != null) {
                            // This object and its instance ID are passed as the source of the
                            // statuses.
                            statusEngine.AddStatuses(gameObject, GetInstanceID(), _statuses);           
                        }
                    }
                }
            }
        }
    }
}
