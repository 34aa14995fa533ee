/*
 * Item action that adds every configured attribute modifier to the actor, naming this action as
 * the source of each one.
 */
using UnityEngine;
using TelraNor.Attributes;
using Framework.Attributes;

namespace Framework.Item
{
    public class ApplyModifierAction : BaseItemAction
    {
        [SerializeField]
        private ModifierData[] _mods;

        public override void Apply(Character.Actor actor)
        {
            foreach(ModifierData data in _mods)
            {
                actor.Attribute.AddModifier(data.AttributeName, data.Modifier, this);
            }
        }
    }
}
