/*
 * Removes from an attribute group every modifier whose source is the linked AddAttributeMod task,
 * undoing what that task added, then completes.
 */
using TelraNor.TaskManagement;
using Framework.Attributes;
using UnityEngine;

namespace Framework.Tasks
{
    public class RemoveAttributeMod : Task
    {
        [SerializeField] private AddAttributeMod _addAttributeTask;
        [SerializeField] private AttributeGroup _attributeGroup;

        public override void Begin()
        {
            base.Begin();
            _attributeGroup.RemoveModifiersFromSource(_addAttributeTask);
            IsCompleted = true;
        }
    }
}
