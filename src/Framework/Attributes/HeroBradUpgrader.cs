/*
 * Maps a hero's skill upgrade level onto the components behind six skills. For the given skill id,
 * OnSetUpgrade reads the level's entry from the matching table and writes it into a damage
 * modifier, buff status modifiers, a cooldown modifier or a chance. Chance and percentage tables
 * hold whole percents that are divided by 100, while the cooldown table is used unscaled. Any
 * other id is ignored.
 */
using System;
using UnityEngine;
using TelraNor.Attributes;
using Framework.Skill;
using Framework.Damage;
using Framework.Tasks;
using Framework.Status;

namespace Framework.Attributes
{
    public class HeroBradUpgrader : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _windSongDamageDealer;
        [SerializeField] private BuffTask _soundOfAngelBuff;
        [SerializeField] private BaseSkill _memoryClock;
        [SerializeField] private BuffTask _quickStepBuff;
        [SerializeField] private StatusDamageEffect _immortalSongEffect;
        [SerializeField] private BuffTask _arlmCallBuff;

        /// <summary>
        /// All tables are indexed by level with no bounds check, so each needs an entry for every
        /// reachable level.
        /// </summary>
        [SerializeField] private float[] _windSongDamage;
        [SerializeField] private float[] _magicalDamageBuff;
        [SerializeField] private float[] _magicResistBuff;
        [SerializeField] private float[] _cooldownReductionBuff;
        [SerializeField] private float[] _speedBuffPercentage;
        [SerializeField] private float[] _panicChance;
        [SerializeField] private float[] _resetCooldownChance;
        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0: //Wind song
                    _windSongDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(_windSongDamage[level] / 100f));
                    break;

                case 1: //Sound of angel
                    // Sound of angel sets two statuses from two tables. The first status gets the
                    // magical damage value and the second gets the magic resist value, so entries
                    // of 10 and 15 give 0.1 and 0.15.
                    _soundOfAngelBuff.Statuses[0].GetComponent<AttributeStatus>().Mod.Value = _magicalDamageBuff[level] / 100f;
                    _soundOfAngelBuff.Statuses[1].GetComponent<AttributeStatus>().Mod.Value = _magicResistBuff[level] / 100f;
                    break;

                case 2: //Memory clock
                    // A new flat modifier holding the raw table entry, not divided by 100, is
                    // built on each call and handed to the skill's cooldown.
                    _memoryClock.AddCooldownModifier(new AttributeModifier(_cooldownReductionBuff[level], AttributeModType.Flat));
                    break;

                case 3://Quick step
                    _quickStepBuff.Statuses[0].GetComponent<AttributeStatus>().Mod.Value = _speedBuffPercentage[level] / 100f;
                    break;

                case 4: //Immortal song
                    _immortalSongEffect.Chance = _panicChance[level] / 100f;
                    break;

                case 5: //Arlm call
                    // The first status must carry a ResetCooldownChance component, whose Chance
                    // receives the entry as a 0 to 1 fraction.
                    _arlmCallBuff.Statuses[0].GetComponent<ResetCooldownChance>().Chance = _resetCooldownChance[level] / 100f;
                    break;
            }
        }
    }
}
