/*
 * Applies upgrade levels to six skills of this hero. OnSetUpgrade routes each skill slot to the
 * component it tunes and reads that level's entry from tables filled in the inspector. Damage,
 * healing and buff percentages are divided by 100, while cooldowns are written raw. The tables
 * have no defaults here, so each must be sized in the inspector for every level used. Skill ids
 * other than 0–5 are ignored.
 */
using UnityEngine;

namespace Framework.Attributes
{
    using Skill;
    using Status;
    using Damage;
    using Tasks;

    public class HeroKamadierUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _leadDamageDealer;

        [SerializeField]
        private float[] LeapDamages;

        [SerializeField]
        private DamageDealer _damageExplosion;

        [SerializeField]
        private float[] LifeDrainDamagePercentages;

        [SerializeField]
        private BaseSkill[] _cursedBlood;

        [SerializeField]
        private float[] CursedBloodCooldowns;

        [SerializeField]
        private GameObject _drawLifeStatus;

        [SerializeField]
        private float[] DrawLifeHealingPercentages;

        [SerializeField]
        private BuffOnHealthThreshold _bloodRageBuff;

        [SerializeField]
        private float[] BloodRageBuffDamages;

        [SerializeField]
        private float[] BloodRageBuffAS;

        [SerializeField]
        private float[] BloodRageBuffMagicRes;

        [SerializeField]
        private BuffOnAlliesHealthThreshold _bloodForBloodBuff;

        [SerializeField]
        private float[] BloodForBloodBuffMS;

        [SerializeField]
        private float[] BloodForBloodBuffHP;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch( skillId)
            {
                case 0:
                    _leadDamageDealer.DamageSource.SetModifierValue(
                        0, 
                        ConvertPercentageToAttributeValue( LeapDamages[level]/100f)
                    );
                    break;

                case 1:
                    // The explosion dealer reads the LifeDrainDamagePercentages table, so
                    // upgrading slot 1 scales modifier slot 0 of the explosion's damage.
                    _damageExplosion.DamageSource.SetModifierValue(
                        0, 
                        ConvertPercentageToAttributeValue(LifeDrainDamagePercentages[level]/100f)
                    );
                    break;

                case 2:
                    foreach( var s in _cursedBlood)
                    {
                        // Every listed cursed blood skill gets the same cooldown.
                        s.Cooldown = CursedBloodCooldowns[level];
                    }
                    break;

                case 3:
                    // The draw life status object must carry a Healing component. An entry of 20
                    // sets its HealthPercentage to 0.2.
                    var heal = _drawLifeStatus.GetComponent<Healing>();
                    heal.HealthPercentage = DrawLifeHealingPercentages[level] / 100f;
                    break;
                
                case 4:
                    // The three thresholds are updated by position, matching the table order: 0 is
                    // damage, 1 is attack speed and 2 is magic resistance.
                    _bloodRageBuff.BuffThresholds[0].ModData.Value = BloodRageBuffDamages[level] / 100f;
                    _bloodRageBuff.BuffThresholds[1].ModData.Value = BloodRageBuffAS[level] / 100f;
                    _bloodRageBuff.BuffThresholds[2].ModData.Value = BloodRageBuffMagicRes[level] / 100f;
                    break;
                
                case 5:
                    // Modifier 0 takes the movement-speed entry and modifier 1 takes the health
                    // entry.
                    _bloodForBloodBuff.ModifierData[0].Value = BloodForBloodBuffMS[level] / 100f;
                    _bloodForBloodBuff.ModifierData[1].Value = BloodForBloodBuffHP[level] / 100f;
                    
                    break;
            }
        }
    }
}
