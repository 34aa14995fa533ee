/*
 * Moves a GameObject to a chosen layer when the task begins, then completes. With _recursive set,
 * its whole child hierarchy moves too; otherwise only the object itself changes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Tasks
{
    public class ChangeLayer : Task
    {
        [SerializeField] private GameObject _gameObject;
        [SerializeField, Layer] private int _layer;
        [SerializeField] private bool _recursive;

        public override void Begin()
        {
            base.Begin();
            if (_recursive) {
                _gameObject.SetLayerRecursively(_layer);
            } else {
                _gameObject.layer = _layer;
            }
            IsCompleted = true;
        }
    }
}
