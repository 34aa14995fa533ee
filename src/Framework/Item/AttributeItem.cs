/*
 * Item whose modifiers are added to its actor in Begin and taken off in End, while Execute does
 * nothing each frame.
 */
using UnityEngine;
using TelraNor.Attributes;
using Framework.Attributes;

namespace Framework.Item
{
    public class AttributeItem : BaseItem
    {
        [SerializeField]
        private ModifierData[] _mods;

        public override void Begin()
        {
            foreach (ModifierData mod in _mods)
            {
                Actor.Attribute.AddModifier(mod.AttributeName, mod.Modifier, this);
            }
        }

        public override void End()
        {
            // Modifiers are removed by source, so a single call takes off every modifier this item
            // added, whatever the entry.
            foreach(ModifierData mod in _mods)
            {
                Actor.Attribute.RemoveModifiersFromSource(this);
            }
        }

        public override void Execute()
        {
            
        }
    }
}
