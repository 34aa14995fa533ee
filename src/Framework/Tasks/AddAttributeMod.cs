/*
 * Adds one configured modifier to an attribute group when the task begins, and completes in the
 * same call. RemoveAttributeMod can later undo it by naming this task.
 */
using TelraNor.Inspector;
using Framework.Attributes;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class AddAttributeMod : Task
    {
        [SerializeField, Background(ColorEnum.Red)] private AttributeGroup _attributeGroup;
        [SerializeField, Background(ColorEnum.Blue)] private ModifierData _mod;

        public override void Begin()
        {
            base.Begin();
            // Passing this task as the source lets RemoveModifiersFromSource find the modifiers it
            // added.
            _attributeGroup.AddModifier(_mod.AttributeName, _mod.Modifier, this);
            IsCompleted = true;
        }
    }
}
