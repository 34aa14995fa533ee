/*
 * Applies one skill's upgrade level by writing values from the serialized per-level arrays into
 * damage dealers, minion attributes, a SpiritAssault chance, turret task weights or a skill
 * cooldown. Which target gets written depends on skillId. Level is used directly as an index, so
 * every array needs an entry for each level that can be passed in.
 */
namespace Framework.Attributes
{
    using Framework.Character;
    using Framework.Damage;
    using Framework.Skill;
    using UnityEngine;

    public class ZenaSkillUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer[] _multiShotDamage;
        [SerializeField]
        private GameObject[] _trapPrefab;
        [SerializeField]
        private MinionAttributePercentage _turretAttribute;
        [SerializeField]
        private SpiritAssault _spiritAssault;
        [SerializeField]
        private GameObject _turretPrefab;
        [SerializeField]
        private BaseSkill _turretSkill;
        [SerializeField]
        private float[] MultiShotDamages;
        [SerializeField]
        private float[] TrapDamages;
        [SerializeField]
        private float[] TurretDamagePercentages;
        [SerializeField]
        private float[] SpawnTurretChances;
        [SerializeField]
        private float[] TurretMultiShotChances;
        [SerializeField]
        private float[] TurretCooldowns;

        public ZenaSkillUpgrader()
        {
        }

        /// <summary>
        /// Percent values in the arrays are divided by 100, so an entry of 30 becomes 0.3; an
        /// unknown skillId changes nothing.
        /// </summary>
        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    foreach (var multiShot in this._multiShotDamage)
                    {
                        // Every multi-shot dealer gets the same value at modifier slot 0; for
                        // example, a level entry of 150 is passed through the conversion as 1.5.
                        multiShot.DamageSource.SetModifierValue(0,
                        base.ConvertPercentageToAttributeValue(this.MultiShotDamages[level] / 100.0f));
                    }
                    break;

                case 1:

                    foreach (var trap in this._trapPrefab)
                    {
                        // The DamageDealer is looked up in each trap object's children on every
                        // upgrade, not cached.
                        trap.GetComponentInChildren<DamageDealer>()
                        .DamageSource.SetModifierValue(0,
                        base.ConvertPercentageToAttributeValue(this.TrapDamages[level] / 100.0f));
                    }
                    
                    break;

                case 2:
                    // Only the first modifier of the turret attribute is changed.
                    this._turretAttribute.Modifiers[0].Percentage = (this.TurretDamagePercentages[level] / 100.0f);
                    break;

                case 3:
                    // Sets the probability that SpiritAssault uses when rolling for a turret on
                    // each mine trigger.
                    this._spiritAssault.Chance = (this.SpawnTurretChances[level] / 100.0f);
                    break;

                case 4:
                    var turret = this._turretPrefab.GetComponentInChildren<Framework.Tasks.RandomTaskRunner>();
                    var multiShotChance = (this.TurretMultiShotChances[level] / 100.0f);
                    // The two weights always add up to 1; for example, an entry of 30 gives index
                    // 1 a weight of 0.3 and index 0 a weight of 0.7.
                    turret.Weights[1] = multiShotChance;
                    turret.Weights[0] = 1.0f - multiShotChance;
                    break;

                case 5:
                    // Cooldown values are copied without the percent conversion.
                    this._turretSkill.Cooldown = this.TurretCooldowns[level];
                    break;
            }
        }
    }
}
