/*
 * Applies per-level upgrade values to this hero's skill components, switching on skillId 0 to 5;
 * other ids have no effect. Each table is filled in the inspector and read at index level, so
 * every table that a given skillId reaches must hold an entry for that level. Table values are
 * whole-number percentages divided by 100, except the steal duration, which is written as it
 * stands.
 */
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using UnityEngine;

namespace Framework.Attributes
{
    public class KritcatSkillUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _brigandDamageDealer;
        [SerializeField]
        private StealthAttributeEffect _stealDuration;
        [SerializeField]
        private DamageDealer[] _trickDamageDealer;
        [SerializeField]
        private DamageDealer _greedyBagDamageDealer;
        [SerializeField]
        private BuffByEnemyNumber _lamPhatBuff;
        [SerializeField]
        private StealthAttributeEffect _twoFingerEffect;
        [SerializeField]
        private DamageProtectionShield _neverDeathShield;

        //SKill1
        [SerializeField]
        private float[] VungDaoTacDamages;

        [SerializeField]
        private float[] VungDaoTacDamageSteal;

        [SerializeField]
        private float[] VungDaoTacStealDuration;

        //Skill2
        [SerializeField]
        private float[] ThuThuatDamages;

        //Skill3
        [SerializeField]
        private float[] TuiThamLamDamages;

        //Skill4
        [SerializeField]
        private float[] LamPhatDamageBuffs;

        //Skill5
        [SerializeField]
        private float[] BacThay2NgonStolenArmors;


        //Skill6
        [SerializeField]
        private float[] NeverDeathShieldHP;
        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    // Skill 0 sets three things at once: the damage modifier, and both the
                    // per-stack gain and the duration of the same StealthAttributeEffect.
                    _brigandDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(VungDaoTacDamages[level] /100.0f));
                    _stealDuration.PercentageGainPerStack = VungDaoTacDamageSteal[level] / 100.0f;
                    _stealDuration.Duration = VungDaoTacStealDuration[level];
                    break;
                case 1:
                    // Every trick damage dealer gets the same converted value, so all of them stay
                    // in step at each level.
                    foreach(var trick in _trickDamageDealer)
                    {
                        trick.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(ThuThuatDamages[level] / 100.0f));
                    }
                    break;
                case 2:
                    _greedyBagDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(TuiThamLamDamages[level] / 100.0f));
                    break;
                case 3:
                    // Written straight into the shared modifier data; a table value of 25 becomes
                    // 0.25.
                    _lamPhatBuff.ModData.Modifier.Value = LamPhatDamageBuffs[level] / 100.0f;
                    break;
                case 4:
                    _twoFingerEffect.PercentageGainPerStack = BacThay2NgonStolenArmors[level] / 100.0f; 
                    break;
                case 5:
                    // A table entry of 30 yields a ShieldPercentage of 0.3.
                    _neverDeathShield.ShieldPercentage = NeverDeathShieldHP[level] / 100.0f;
                    break;
            }
        }
    }
}
