/*
 * Scales a master's attributes onto a minion in two passes. First the master's base values are
 * copied at _globalPercentage, from 0 to 1, skipping ignored keys. Then each listed modifier sets
 * the minion's base value to a fraction of the master's computed Value, overwriting what the copy
 * pass wrote.
 */
using Framework.Character;
using TelraNor.Inspector;
using System;
using UnityEngine;

namespace Framework.Attributes
{
    public class MinionAttributePercentage : BaseMinionAttributeSetter
    {
        [Serializable]
        public class MinionAttributeModifier
        {
            public Keyword ModifierName;

            [Range(0, 10)]
            public float Percentage;
        }

        [SerializeField]
        private MinionAttributeModifier[] _mods;

        [SerializeField]
        private Keyword[] _ignoreKeys;

        [SerializeField, Range(0, 1)]
        private float _globalPercentage = 1f;

        public MinionAttributeModifier[] Modifiers { get { return _mods; } }

        public override void SetAttributes(Actor minion, Actor master)
        {
            if (master != null && minion.Attribute != null)
            {
                // check override
                if (_ignoreKeys != null)
                {
                    minion.Attribute.Copy(master.Attribute, _ignoreKeys, _globalPercentage);
                }
                else
                {
                    minion.Attribute.Copy(master.Attribute, _globalPercentage);
                }
            }

            if (_mods != null)
            {
                foreach (var mod in _mods)
                {
                    // Ignored keys are skipped here too, so they keep the minion's own base value.
                    if (IsIgnore(mod.ModifierName)) continue;

                    // Reads Value, which includes the master's modifiers, whereas the copy pass
                    // used base values.
                    float modval = master.Attribute.GetAttributeValue(mod.ModifierName) * mod.Percentage;

                    // then we override the setter
                    if (minion != null && minion.Attribute != null)
                        minion.Attribute.SetBaseValue(mod.ModifierName, modval);
                }
            }
        }

        private bool IsIgnore(string key)
        {
            if (_ignoreKeys == null) return false;
            for (int i = 0; i < _ignoreKeys.Length; i++)
            {
                string k = _ignoreKeys[i];
                // Keyword converts to string for this comparison, so matching is exact.
                if (k == key) return true;
            }

            return false;
        }
    }
}
