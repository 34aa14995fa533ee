/*
 * Gives a minion its master's base values for every attribute the minion has, then overwrites
 * chosen attributes with fixed base values set in the inspector.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Attributes
{
    public class MinionAttributeOverride : BaseMinionAttributeSetter
    {
        [SerializeField]
        private AttributeData[] _overrideAttributes;

        public override void SetAttributes(Actor minion, Actor master)
        {
            // With no override array assigned, nothing is copied at all, not even the master's
            // values.
            if (_overrideAttributes != null)
            {
                var minionAttributes = minion.Attribute;
                var masterAttributes = master.Attribute;

                foreach (var key in masterAttributes.AttributeNames)
                {
                    if (minionAttributes.HasAttribute(key))
                    {
                        minionAttributes.SetBaseValue(key, masterAttributes.GetAttributeBaseValue(key));
                    }
                }

                // Overrides run after the copy so their values win; SetBaseValue ignores names the
                // minion lacks.
                foreach (var item in _overrideAttributes)
                {
                    minionAttributes.SetBaseValue(item.Name, item.Attribute.BaseValue);
                }
            }
        }
    }
}
