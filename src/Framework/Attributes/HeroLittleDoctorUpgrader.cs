/*
 * Upgrades one of six little-doctor skills to a chosen level by writing values from ten-entry
 * level tables into serialized skills and the prefabs they use. OnSetUpgrade selects the skill by
 * skillId and indexes every table with level, so level must be 0–9 unless the inspector changes
 * the array sizes. Percent tables are divided by 100 before use. Duration tables are copied as
 * given.
 */
using UnityEngine;
using Framework.Status;
using Framework.Damage;
using Framework.Skill;
using Framework.Character;
using Framework.Util;
using Framework.Tasks;

namespace Framework.Attributes
{
    public class HeroLittleDoctorUpgrader: BaseLevelUpgrader
    {
        [SerializeField]
        private Summon _summonTotem;
        [SerializeField]
        private DamageDealer _holyBurstDamage;
        [SerializeField]
        private Buff[] _antiMagic;
        [SerializeField]
        private Medicine _medicine;
        [SerializeField]
        private BuffByHealthLost _windRun;
        [SerializeField]
        private Buff _ironPain;

        /// <summary>
        /// These are percentages of the master's max health per heal tick, since
        /// LittleDoctorTotemHealing multiplies the fraction by that health.
        /// </summary>
        [SerializeField]
        private float[] HealingTotemPercentages = new float[] { 1.2f, 1.4f, 1.6f, 1.8f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f };

        [SerializeField]
        private float[] HolyBurstDamages = new float[] { 124f, 136.22f, 145.32f, 158.44f, 169.32f, 178.12f, 189.26f, 201.42f, 217.23f, 232.55f };

        [SerializeField]
        private float[] AntiMagicDurations = new float[] { 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f };

        [SerializeField]
        private float[] MedicineChances = new float[] { 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f };

        [SerializeField]
        private float[] WindRunMS = new float[] { 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f };

        [SerializeField]
        private float[] IronPainDurations = new float[] { 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f };


        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    // Only the first minion prefab's totem state is changed. At level 0 it gets
                    // 1.2 / 100 = 0.012, so a master with 1000 max health heals 12 per tick.
                    _summonTotem.MinionPrefabs[0].Prefab.GetComponent<LittleDoctorTotemHealing>().HealingPercentage = HealingTotemPercentages[level] / 100f;
                    break;
                case 1:
                    _holyBurstDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(HolyBurstDamages[level] / 100f));
                    break;
                case 2:
                    // Every status prefab of every anti-magic buff gets the same duration, for
                    // example 7 seconds at level 4.
                    foreach (Buff buff in _antiMagic)
                    {
                        foreach (GameObject prefab in buff.Statuses)
                        {
                            prefab.GetComponent<BaseStatus>().Duration = AntiMagicDurations[level];
                        }
                    }
                    break;
                case 3:
                    _medicine.ChanceToSpawn = MedicineChances[level] / 100f;
                    break;
                case 4:
                    // At level 0, 3 / 100 = 0.03 is added per unit of the buff, in whatever way
                    // BuffByHealthLost applies it.
                    _windRun.PercentBuffAdd = WindRunMS[level] / 100f;
                    break;
                case 5:
                    // Only the first status prefab of the iron-pain buff receives the new
                    // duration.
                    _ironPain.Statuses[0].GetComponent<BaseStatus>().Duration = IronPainDurations[level];
                    break;
            }

        }
    }
}
