/*
 * Completes when a trigger collider enters whose object is on the target layer mask and, if
 * _usingTag is set, also has _tag. The callback does not check IsRunning.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Inspector;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class CheckingCollision2D : Task
    {
        [SerializeField] private LayerMask _targetMask;
        [SerializeField] private bool _usingTag;
        [SerializeField, HideConditional("_usingTag", true), Tag] private string _tag;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (!_targetMask.Contains(collider.gameObject)) {
                return;
            }

            if (_usingTag && !collider.CompareTag(_tag)) {
                return;
            }
            IsCompleted = true;
        }
    }
}
