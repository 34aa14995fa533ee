/*
 * Applies a chosen level of one of six sword-hero skills by copying entries from ten-entry level
 * tables into serialized damage dealers, buffs, statuses and timers. OnSetUpgrade switches on
 * skillId and indexes the matching table with level. Where the field is an array, as with sword
 * wind, dream shield and shockwave, every element receives the same value. Damage tables pass
 * through ConvertPercentageToAttributeValue after division by 100. Cooldown and stun values are in
 * seconds and are copied as they are.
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
    /// <summary>
    /// The hero sword upgrade.
    /// </summary>
    public class HeroSwordUpgrade: BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer[] _swordWindDamage;

        [SerializeField]
        private Buff[] _dreamShield;

        [SerializeField]
        private DamageDealer[] _shockwaveDamage;

        [SerializeField]
        private AutoSwap _mightySlash;

        [SerializeField]
        private StatusDamageEffect _soulGuardian;

        [SerializeField]
        private BuffByHealthLost _powerGuardian;

        [SerializeField]
        private float[] SwordWindDamages = new float[] { 43.4f, 46.33f, 49.84f, 51.92f, 53.82f, 56.8f, 58.98f, 60.48f, 63.43f, 65.97f };

        [SerializeField]
        private float[] DreamShieldArmorBuff = new float[] { 10f, 11f, 12f, 13f, 14f, 15f, 17f, 19f, 22f, 25f };

        [SerializeField]
        private float[] ShockWaveDamages = new float[] { 112f, 123.2f, 135.5f, 149f, 163.9f, 180.3f, 198.4f, 218.2f, 240f, 264.1f };

        /// <summary>
        /// The values fall as the level rises, so a higher level shortens the period between
        /// automatic uses.
        /// </summary>
        [SerializeField]
        private float[] MightySlashCooldown = new float[] { 30f, 28.5f, 27f, 25.5f, 24f, 22.5f, 21f, 20.5f, 19f, 17.5f };

        [SerializeField]
        private float[] SoulGuardianStunDurations = new float[] { 0.25f, 0.35f, 0.45f, 0.55f, 0.65f, 0.75f, 0.85f, 0.95f, 1.05f, 1.15f };

        /// <summary>
        /// These are percentages: 1.5 becomes 0.015 when applied.
        /// </summary>
        [SerializeField]
        private float[] PowerGuardianArmor = new float[] { 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.1f, 2.2f, 2.3f, 2.5f };


        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    foreach (DamageDealer damageDeal in _swordWindDamage)
                    {
                        // All sword-wind dealers share one modifier value. Level 9 gives 65.97 /
                        // 100 = 0.6597 before conversion.
                        damageDeal.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(SwordWindDamages[level] / 100f));
                    }
                    break;
                case 1:
                    foreach (Buff buff in _dreamShield)
                    {
                        // Each buff's first status is searched, including its children, for a
                        // DreamShield. The shield's armor buff is set to a fraction, for example
                        // 10 / 100 = 0.10 at level 0.
                        buff.GetStatus(0).GetComponentInChildren<DreamShield>().ArmorBuff.Value = DreamShieldArmorBuff[level] / 100f;
                    }
                    break;
                case 2:
                    foreach (DamageDealer damageDeal in _shockwaveDamage)
                    {
                        damageDeal.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(ShockWaveDamages[level] / 100f));
                    }
                    break;
                case 3:
                    // The period is written directly in seconds with no percentage scaling, for
                    // example 24 seconds at level 4.
                    _mightySlash.Period = MightySlashCooldown[level];
                    break;
                case 4:
                    // The stun status prefab's duration is set straight from the table, for
                    // example 0.25 seconds at level 0.
                    _soulGuardian.StatusPrefab.GetComponent<BaseStatus>().Duration = SoulGuardianStunDurations[level];
                    break;
                case 5:
                    _powerGuardian.PercentBuffAdd = PowerGuardianArmor[level] / 100f;
                    break;
            }

        }

    }
}
