/*
 * Applies a per-level upgrade to one of six assassin skills. OnSetUpgrade picks the skill by slot
 * and copies that level's entry from a ten-entry table, so levels 0 to 9 are valid. Percent tables
 * are divided by 100 before use, while durations and target counts are written unchanged. Any
 * other skill id leaves everything as it was.
 */
using UnityEngine;

namespace Framework.Attributes
{
    using Skill;
    using Status;
    using Damage;
    using Tasks;

    public class HeroAssassinUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _finishMoveDamage;

        [SerializeField]
        private float[] FinishMoveDamages = new float[] { 133.69f, 145.69f, 155.26f, 178.58f, 190.84f, 212.23f, 228.25f, 255.74f, 292.25f, 327.34f };

        [SerializeField]
        private Buff[] _ghosts;

        [SerializeField]
        private float[] GhostDuration = new float[]{ 5, 5.25f, 5.5f, 5.75f, 6, 6.25f, 6.5f, 6.75f, 7, 7.25f};

        [SerializeField]
        private ShadowSlash _shadowSlash;

        [SerializeField]
        private DamageDealer _shadowSlashDamage;

        [SerializeField]
        private float[] ShadowSlashDamages = new float[]{100, 115f, 121, 129, 135, 144, 157, 169, 188, 204};

        [SerializeField]
        private int[] ShadowSlashTargetNumbers = new int[] { 3, 3, 3, 3, 4,4,5,5,5,6 };

        [SerializeField]
        private BleedingStrike _bleedingStrike;

        [SerializeField]
        private float[] BleedingStrikeDurations = new float[] { 5, 5.5f, 6, 6.5f, 7, 7.5f, 8, 8.5f, 9, 9.5f};

        [SerializeField]
        private SeekBlood _seekBlood;

        [SerializeField]
        private float[] SeekBloodArmorReduction = new float[] { 15, 16, 17, 18, 19, 20, 21, 22, 23, 24};

        [SerializeField]
        private float[] SeekBloodDamageBuff = new float[] { 15, 16, 17, 18, 19, 20, 21, 22, 23, 24};

        [SerializeField]
        private WeakPoint _weekPoint;

        [SerializeField]
        private float[] WeakPointDamages = new float[] { 22, 23.2f, 24.4f, 25.6f, 26.8f, 28, 29.2f, 30.4f, 31.6f, 32.8f };


        public override void OnSetUpgrade(int skillId, int level)
        {
            switch( skillId)
            {
                case 0:
                    // Only modifier slot 0 is set, so the base damage value stays whatever the
                    // dealer already holds. Level 0 passes 133.69/100 = 1.3369 to the conversion.
                    _finishMoveDamage.DamageSource.SetModifierValue( 
                        0, 
                        ConvertPercentageToAttributeValue( FinishMoveDamages[level]/100)
                    );
                    break;
                case 1:
                    foreach( var b in _ghosts)
                    {
                        // The first status of each ghost buff has its BaseStatus duration
                        // replaced, running from 5 seconds at level 0 up to 7.25 at level 9.
                        b.GetStatus( 0).GetComponent<BaseStatus>().Duration = 
                            GhostDuration[level];
                    }
                    break;
                
                case 2:
                    _shadowSlashDamage.DamageSource.SetModifierValue(
                        0, 
                        ConvertPercentageToAttributeValue( ShadowSlashDamages[level] / 100f)
                    );
                    // The target count grows from 3 at level 0 to 6 at level 9.
                    _shadowSlash.TargetNumber = ShadowSlashTargetNumbers[level];
                    break;
                
                case 3:
                    // The bleeding strike copies this duration into its bleeding prefab only when
                    // its UnityStart runs.
                    _bleedingStrike.BleedingDuration = BleedingStrikeDurations[level];
                    break;
                
                case 4:
                    // The armor reduction is negated, so level 0 gives -0.15, while the damage
                    // buff stays positive at 0.15.
                    _seekBlood.ArmorDebuff.Modifier.Value = -SeekBloodArmorReduction[level] / 100f;
                    _seekBlood.DamageBuff.Modifier.Value = SeekBloodDamageBuff[level] / 100f;
                    break;
                
                case 5:
                    // Only the first weak point threshold is changed. An entry of 22 at level 0
                    // becomes 0.22.
                    _weekPoint.GetThreshold( 0).ModData.Value = WeakPointDamages[level] / 100f;
                    break;
            }
        }
    }
}
