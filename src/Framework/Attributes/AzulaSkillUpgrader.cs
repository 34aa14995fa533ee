/*
 * Applies a skill's upgrade level to the scene components that carry out that skill. OnSetUpgrade
 * picks the skill by id 0 to 5, reads that level's entry from the matching per-level table and
 * writes it into a damage modifier, a minion modifier, a buff status, a hit chance, an aura radius
 * or a passive modifier. Percentage tables hold whole percents and are divided by 100 before use.
 * Any other id changes nothing.
 */
using UnityEngine;
using Framework.Skill;
using Framework.Damage;
using Framework.Tasks;
using Framework.Status;

namespace Framework.Attributes
{
    public class AzulaSkillUpgrader : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _demonHandDamage;
        [SerializeField] private MinionAttributePercentage _minionAttribute;
        [SerializeField] private BuffTask _buff;
        [SerializeField] private CastOnHit _revenge;
        [SerializeField] private Aura _goldenPetal;
        [SerializeField] private Transform _goldenPetalEffect;
        [SerializeField] private PassiveAttribute _ironPain;

        /// <summary>
        /// Each table is indexed directly by level with no bounds check, so it needs an entry for
        /// every level that can be passed in. All entries are whole percents except
        /// GoldenPetalRadius, which is used unchanged as a radius.
        /// </summary>
        [SerializeField] private float[] DemonHandDamages;
        [SerializeField] private float[] BlessedHammerDamages;
        [SerializeField] private float[] FallingForGodDamageReductions;
        [SerializeField] private float[] RevengeChances;
        [SerializeField] private float[] GoldenPetalRadius;
        [SerializeField] private float[] IronPainBuff;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0: //Demon's hand
                    _demonHandDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(DemonHandDamages[level] / 100f));
                    break;

                case 1:
                    // Only the first minion modifier is changed; an entry of 40 gives a Percentage
                    // of 0.4.
                    _minionAttribute.Modifiers[0].Percentage = BlessedHammerDamages[level] / 100f;
                    break;

                case 2:
                    // The table holds positive reductions and the sign is flipped here, so an
                    // entry of 20 sets the first status's modifier to -0.2. The status object must
                    // carry an AttributeStatus.
                    _buff.Statuses[0].GetComponent<AttributeStatus>().Mod.Value = -FallingForGodDamageReductions[level] / 100f;
                    break;

                case 3: //Revenge
                    _revenge.Chance = RevengeChances[level] / 100f;
                    break;

                case 4: //Golden petal
                    _goldenPetal.Radius = GoldenPetalRadius[level];

                    var scale = Vector3.one;
                    // The effect scale follows the radius by the fixed ratio 1.5 / 1.7, so a
                    // radius of 3.4 gives a uniform scale of 3.
                    scale *= 1.5f * _goldenPetal.Radius / 1.7f;
                    _goldenPetalEffect.localScale = scale;

                    break;

                case 5: //Iron pain
                    _ironPain.Mods[0].Value = IronPainBuff[level] / 100f;
                    break;
            }
        }
    }
}
