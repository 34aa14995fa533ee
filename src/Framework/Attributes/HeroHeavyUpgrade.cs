/*
 * Sets the tank hero's six skills to an upgrade level. OnSetUpgrade chooses the skill by slot and
 * indexes ten-entry tables by level, so levels 0 to 9 are valid. Percent tables are divided by 100
 * into fractions before they are written into damage dealers, statuses or skill fields. Taunt and
 * tanker rage reach into buff and status hierarchies by fixed index, so the prefab layout must
 * match those indices. Unlisted skill ids do nothing.
 */
using UnityEngine;

namespace Framework.Attributes
{
    using Skill;
    using Status;
    using Damage;
    using Tasks;

    public class HeroHeavyUpgrade : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _devastatingStrikeDamage;

        [SerializeField]
        private float[] DevastatingStrikeDamages = new float[] { 163.69f, 175.69f, 185.26f, 198.58f, 210.84f, 221.23f, 234.95f, 251.24f, 282.95f, 311.24f };

        [SerializeField]
        private BuffTask[] _tauntArmor;

        [SerializeField]
        private float[] TauntArmor = new float[] { 12f, 12.5f, 13f, 13.5f, 14f, 14.5f, 15f,15.5f, 16f, 16.5f };

        [SerializeField]
        private float[] TauntDuration = new float[] { 3.5f, 3.75f, 4, 4.25f, 4.5f, 4.75f, 5, 5.25f, 5.5f, 6 };

        [SerializeField]
        private Buff[] _tankerRage;

        [SerializeField]
        private float[] PercentAttackAdd = new float[] { 1, 1.5f, 2, 2.5f, 3, 3.5f, 4, 4.5f, 5, 5.5f };

        [SerializeField]
        private ReflectDamage _reflectDamage;

        [SerializeField]
        private float[] percentReflectDamage = new float[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 };

        [SerializeField]
        private BlockingDamage _blockingDamage;

        [SerializeField]
        private float[] percentRateBlock = new float[] { 10, 11.2f, 12.4f, 13.6f, 14.8f, 16, 17.2f, 18.4f, 19.6f, 20.8f };

        [SerializeField]
        private DamageDealer _fatalBondDamage;

        [SerializeField]
        private float[] percentFatalBond = new float[] { 40, 45, 50, 55, 60, 65, 70, 75, 80, 85 };


        public override void OnSetUpgrade(int skillId, int level)
        {
            switch( skillId)
            {
                case 0: //Devastating Strike
                    _devastatingStrikeDamage.DamageSource
                        .SetModifierValue( 
                        0, 
                        ConvertPercentageToAttributeValue( DevastatingStrikeDamages[level]/100f));
                    break;
                
                case 1: //Taunt
                    foreach( var tab in  _tauntArmor)
                    {
                        // The first status of each taunt task must carry an AttributeStatus. At
                        // level 9 it gets 6 seconds and an armor mod of 16.5/100 = 0.165.
                        var sta = tab.Statuses[0].GetComponent<AttributeStatus>();

                        sta.Duration = TauntDuration[level];
                        sta.Mod.Value = TauntArmor[level]/100f;
                    }
                    break;
                
                case 2: //TankerRage
                    foreach( var bu in _tankerRage)
                    {
                        var st = bu.Statuses[0].GetComponent<CompositeStatus>();

                        // The duration is fixed at 11 for every level; only the attack bonus
                        // scales with the level.
                        st.Duration = 11;

                        // The third sub-status of the composite must hold the TankerRage
                        // component.
                        var tankerRage = st.SubStatuses[2].GetComponent<TankerRage>();

                        tankerRage.PercentAttackAdd = PercentAttackAdd[level] /100f;

                    }
                    break;
                
                case 3: //ReflectDamage
                    _reflectDamage.ReflectPercentage = percentReflectDamage[level] / 100f;
                    break;
                
                case 4: //Blocking Damage
                    // BlockingDamage multiplies an incoming damage value by this fraction when a
                    // block roll succeeds. The level 9 entry of 20.8 therefore removes about a
                    // fifth of the hit.
                    _blockingDamage.BlockedPercent = percentRateBlock[level] / 100f;
                    break;
                
                case 5: //fatal Bond
                    // Fatal bond uses modifier slot 0 like the other damage dealers, rising from
                    // 0.4 at level 0 to 0.85 at level 9.
                    _fatalBondDamage.DamageSource
                        .SetModifierValue( 
                        0, 
                        ConvertPercentageToAttributeValue( percentFatalBond[level]/100f));
                    break;
                                
            }
        }
    }
}
