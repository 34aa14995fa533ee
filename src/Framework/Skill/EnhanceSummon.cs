/*
 * Adds the configured buffs to every minion the linked Summon skill produces, listening to its
 * summon event while enabled.
 */
using Framework.Attributes;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Skill
{
    public class EnhanceSummon : BaseSkill
    {
        [SerializeField]
        private Summon _summonSkill;
        [SerializeField]
        private ModifierData[] _minionBuff;

        public ModifierData[] BuffData { get { return _minionBuff; } }

        public override void UnityEnable()
        {
            base.UnityEnable();
            _summonSkill.OnSummonMinionEvent += OnSummon;
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            _summonSkill.OnSummonMinionEvent -= OnSummon;
        }

        private void OnSummon(Character.Actor minion)
        {

            foreach (ModifierData data in _minionBuff)
            {

                // Added with a null source, so the buff isn't tied to this skill and stays on the
                // minion.
                minion.Attribute.AddModifier(data.AttributeName, data.Modifier, null);
            }



        }
    }
}
