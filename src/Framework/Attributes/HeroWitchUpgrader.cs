/*
 * Turns a skill index and an upgrade level into concrete numbers on the hero's skill components.
 * OnSetUpgrade switches on skillId 0 to 5 and writes one set of values per case; any other id
 * changes nothing. Most values are read straight from per-level tables, so level must be a valid
 * index into the table used; the default tables hold ten entries, for levels 0 to 9. Golem and
 * midnight values instead grow linearly as a base plus a step times level. Every percentage is
 * stored as a whole number and divided by 100 before use.
 */
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using UnityEngine;

namespace Framework.Attributes
{
    public class HeroWitchUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _meteorStormDamage;
        [SerializeField]
        private Buff _fireShield;
        [SerializeField]
        private MinionAttributePercentage _meleeGolem;
        [SerializeField]
        private MinionAttributePercentage _rangeGolem;
        [SerializeField]
        private AutoSwap _flameStrikeDuration;
        [SerializeField]
        private DamageDealer _fireChanisDamage;
        [SerializeField]
        private EnhanceSummon _enhanceSummon;

        [SerializeField]
        private float[] MeteorStormDamage = new float[] { 300, 332.53f, 348.26f, 378.85f, 410.24f, 438.23f, 462.25f, 524.24f, 584.25f, 676.34f };
        [SerializeField]
        private float[] FireShieldDuration = new float[] { 7, 7.5f, 8, 8.5f, 9, 9.5f, 10, 10.5f, 11, 11.5f };
        /// <summary>
        /// Base values for the three melee golem modifiers, paired by index with MeleeGolemSteps;
        /// both arrays need at least three entries.
        /// </summary>
        [SerializeField]
        private float[] MeleeGolemStats = new float[] { 15, 100, 20 };
        [SerializeField]
        private float[] MeleeGolemSteps = new float[] { 0.8f, 1.3f, 1.2f };
        [SerializeField]
        private float[] RangeGolemStats = new float[] { 26, 80, 10 };
        [SerializeField]
        private float[] RangeGolemSteps = new float[] { 1.7f, 1, 1 };
        /// <summary>
        /// Unlike the other tables this one falls as level rises, from 12 at level 0 to 6.5 at
        /// level 9.
        /// </summary>
        [SerializeField]
        private float[] FlameStrikeDuration = new float[] { 12, 11.5f, 10, 9.5f, 9, 8.5f, 8, 7.5f, 7, 6.5f };
        [SerializeField]
        private float[] FireChainsDamage = new float[] { 72, 81.5f, 87.36f, 95.25f, 102.33f, 112.43f, 121.25f, 132.27f, 145.35f, 156.22f };
        /// <summary>
        /// Index 0 feeds the move speed buff and index 1 the damage speed buff;
        /// MidnightBuffOtherLevel holds the per-level step for each.
        /// </summary>
        [SerializeField]
        private float[] MidnightBuffFirstLevel = new float[] { 10, 10 };
        [SerializeField]
        private float[] MidnightBuffOtherLevel = new float[] { 15, 5 };

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    // At level 2 this reads 348.26, which becomes 3.4826 before it is converted
                    // for the modifier.
                    _meteorStormDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(MeteorStormDamage[level] / 100));
                    break;
                case 1:
                    _fireShield.GetStatus(0).GetComponent<BaseStatus>().Duration = FireShieldDuration[level];
                    break;
                case 2:
                    // Each modifier grows linearly: at level 3, modifier 0 gets (15 + 3 × 0.8) /
                    // 100 = 0.174 and modifier 1 gets (100 + 3 × 1.3) / 100 = 1.039.
                    _meleeGolem.Modifiers[0].Percentage = (MeleeGolemStats[0] + (level * MeleeGolemSteps[0])) / 100;
                    _meleeGolem.Modifiers[1].Percentage = (MeleeGolemStats[1] + (level * MeleeGolemSteps[1])) / 100;
                    _meleeGolem.Modifiers[2].Percentage = (MeleeGolemStats[2] + (level * MeleeGolemSteps[2])) / 100;

                    _rangeGolem.Modifiers[0].Percentage = (RangeGolemStats[0] + (level * RangeGolemSteps[0])) / 100;
                    _rangeGolem.Modifiers[1].Percentage = (RangeGolemStats[1] + (level * RangeGolemSteps[1])) / 100;
                    _rangeGolem.Modifiers[2].Percentage = (RangeGolemStats[2] + (level * RangeGolemSteps[2])) / 100;
                    break;
                case 3:
                    _flameStrikeDuration.Period = FlameStrikeDuration[level];
                    break;
                case 4:
                    _fireChanisDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(FireChainsDamage[level] / 100));
                    break;
                case 5:
                    // At level 2 this gives (10 + 15 × 2) / 100 = 0.40 for movement and (10 + 5 ×
                    // 2) / 100 = 0.20 for damage speed; level 0 gives 0.10 for both.
                    float moveSpeedBuff = (MidnightBuffFirstLevel[0] + MidnightBuffOtherLevel[0] * level) / 100;
                    float damageSpeedBuff = (MidnightBuffFirstLevel[1] + MidnightBuffOtherLevel[1] * level) / 100;

                    _enhanceSummon.BuffData[0].Value = moveSpeedBuff;
                    _enhanceSummon.BuffData[1].Value = damageSpeedBuff;
                    break;
            }
        }
    }
}
