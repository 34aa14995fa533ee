/*
 * Returns a GameObject to the pool, either immediately or after a delay. The task completes at the
 * moment the despawn happens.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class DespawnGameObject : Task
    {
        [SerializeField] private GameObject _gameObject;
        [SerializeField, Range(0f, 10f)] private float _delay;

        public override void Begin()
        {
            base.Begin();
            if (_delay == 0) {
                if (_gameObject != null) {
                    PoolFactory.Despawn(_gameObject);
                }
                IsCompleted = true;
            } else {
                LeanTween.delayedCall(_delay, () => {
                    // Checked again inside the callback because the object may have been destroyed
                    // while the delay ran.
                    if (_gameObject != null) {
                        PoolFactory.Despawn(_gameObject);
                    }
                    IsCompleted = true;
                });
            }
        }
    }
}
