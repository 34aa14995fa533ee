/*
 * Raises the samurai's six skills to a level. OnSetUpgrade maps the skill slot to a damage dealer,
 * buff or skill field and writes that level's table entry there. The three damage skills set
 * modifier slot 0 of their damage source from a percentage divided by 100, and the near-death buff
 * also takes a fraction. The cooldown reduction and the rampage duration are written unchanged.
 * Other skill ids leave everything as it was.
 */
using UnityEngine;

namespace Framework.Attributes
{
    using Skill;
    using Status;
    using Damage;
    using Tasks;

    public class HeroSamuraiUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _lightningSlashDamage;

        [SerializeField]
        private float[] LightningSlashDamages;

        [SerializeField]
        private DamageDealer _dancingSlashDamage;

        [SerializeField]
        private float[] DancingSlashDamages;

        [SerializeField]
        private DamageDealer[] _lightningDragonDamage;

        [SerializeField]
        private float[] LightningDragonDamages;

        [SerializeField]
        private BuffOnAttack _nearDeath;

        [SerializeField]
        private float[] NearDeathDamageBuffs;

        [SerializeField]
        private ReduceCooldownOnKill _afterShock;

        [SerializeField]
        private float[] AfterShockCooldownBuffs;

        [SerializeField]
        private StackableBuffOnKill _rampage;

        [SerializeField]
        private float[] RampageDurations;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch( skillId)
            {
                case 0: //lightning
                    // An entry of 120, for example, passes 1.2 to the conversion into the
                    // modifier.
                    _lightningSlashDamage.DamageSource.SetModifierValue(
                        0, ConvertPercentageToAttributeValue(LightningSlashDamages[level]/100f)
                    );
                    break;
                
                case 1: //dancingslash
                    _dancingSlashDamage.DamageSource.SetModifierValue(
                        0, ConvertPercentageToAttributeValue( DancingSlashDamages[level] / 100f)
                    );
                    break;
                
                case 2: //lightningdragon
                    // All dragon damage dealers share one table entry, so every part of the dragon
                    // scales together.
                    foreach( DamageDealer d in _lightningDragonDamage)
                    {
                        d.DamageSource.SetModifierValue(
                            0, 
                            ConvertPercentageToAttributeValue( LightningDragonDamages[level]/ 100f)
                        );
                    }
                    break;
                
                case 3: //nearDeath
                    // An entry of 25 gives the buff a value of 0.25.
                    _nearDeath.BuffData.Value = NearDeathDamageBuffs[level] / 100f;
                    break;
                
                case 4: //aftershock
                    // The raw table value is written here, not a fraction.
                    _afterShock.CooldownReduction = AfterShockCooldownBuffs[level];
                    break;
                
                case 5: //rampage
                    // The raw duration is written here too, with no division by 100.
                    _rampage.ActiveDuration = RampageDurations[level];
                    break;

            }
        }
    }
}
