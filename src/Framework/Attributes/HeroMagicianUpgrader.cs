/*
 * Applies upgrade levels to six magician skills. OnSetUpgrade selects by skill id and copies that
 * level's table entry into damage modifiers, the buff status of every PoorJoker, the MagicTrick
 * multiplier, the LuckStealer cooldown or a passive crit chance. The damage, buff and chance
 * tables hold whole percents divided by 100; the multiplier and cooldown tables are written
 * unchanged.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;

namespace Framework.Attributes
{
    public class HeroMagicianUpgrader : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _riskyDiceDamageDealer;
        [SerializeField] private DamageDealer _luckyCoinDamageDealer;

        /// <summary>
        /// Every listed PoorJoker receives the same buff value, so several joker instances stay at
        /// one level.
        /// </summary>
        [SerializeField] private PoorJoker[] _poorJoker;
        [SerializeField] private MagicTrick _magicTrick;
        [SerializeField] private BaseSkill _luckStealer;
        [SerializeField] private DamageEffectPassive _criticalMagic;

        [SerializeField] private float[] _riskyDiceDamage;
        [SerializeField] private float[] _luckyCointDamage;
        [SerializeField] private float[] _poorJookerDamageBuff;
        [SerializeField] private float[] _magicTrickDamageMul;
        [SerializeField] private float[] _luckStealerCooldown;
        [SerializeField] private float[] _critChance;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0: //Risky dice
                    _riskyDiceDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(_riskyDiceDamage[level] / 100f));
                    break;

                case 1: //Lucky coin
                    _luckyCoinDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(_luckyCointDamage[level] / 100f));
                    break;

                case 2: //Poor joker
                    foreach (var joker in _poorJoker)
                        joker.BuffStatus.GetComponent<AttributeStatus>().Mod.Value = _poorJookerDamageBuff[level] / 100f;
                    break;

                case 3: //Magic trick
                    // The entry passes straight through; MagicTrick later copies it into the dice
                    // status prefab as the chained damage multiplier.
                    _magicTrick.DamageMultiplier = _magicTrickDamageMul[level];
                    break;

                case 4: //Luck stealer
                    // The cooldown is set directly to the table value, replacing the value from
                    // the previous level.
                    _luckStealer.Cooldown = _luckStealerCooldown[level];
                    break;

                case 5: //Critical magic
                    _criticalMagic.DamageEffect.Chance = _critChance[level] / 100f;
                    break;
            }
        }
    }
}
