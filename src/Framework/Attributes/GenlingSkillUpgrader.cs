/*
 * Tunes this hero's six skills to an upgrade level. The base upgrader calls OnSetUpgrade with a
 * skill slot and a level, and the matching case reads that level's entry from the serialized
 * tables and writes it into the skill components wired in the inspector. Percent entries are
 * divided by 100 into fractions, and slows and the damage debuff are negated so that they lower
 * the target attribute. The level indexes every table directly, so each table needs an entry for
 * every level used. A skill id outside 0–5 changes nothing.
 */
using UnityEngine;

namespace Framework.Attributes
{
    using Character;
    using Damage;
    using Skill;
    using Status;
    using Tasks;

    public class GenlingSkillUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _snowmanDamageDealer;

        [SerializeField]
        private float[] SnowmanDamages;

        [SerializeField]
        private AttributeStatus[] _coldFeetSlowStatus;

        [SerializeField]
        private float[] SlowPercentages; 

        [SerializeField]
        private AttributeStatus[] _coldFeetSlowAtkSpeedStatus;

        [SerializeField]
        private DamageDealer[] _iceShieldDamageDealer;

        [SerializeField]
        private float[] IceShieldDamages;

        [SerializeField]
        private SpawnSurface[] _spawnUnitySurfaceTask;

        [SerializeField]
        private CompositeStatus _unityBuff;

        [SerializeField]
        private float[] BuffSpeedPercentages;

        [SerializeField]
        private float[] BuffEvasionPercentages;

        [SerializeField]
        private BaseSkill _rebirthSkill;

        [SerializeField]
        private float[] RebirthCooldowns;

        [SerializeField]
        private StatusDamageEffect _debuffEffect;

        [SerializeField]
        private AttributeStatus _debuffDamageStatus;

        [SerializeField]
        private float[] DebuffDamagePercentages;
        

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch( skillId)
            {
                case 0: //snowman
                    // The base value is taken from the actor's base attack, so the snowman's
                    // damage follows the hero's attack before the per-level modifier in slot 0
                    // scales it. For example, an entry of 150 passes 1.5 to the conversion.
                    _snowmanDamageDealer.DamageSource.Value = Actor.Attribute.GetAttributeBaseValue("attack");
                    _snowmanDamageDealer.DamageSource
                        .SetModifierValue( 
                            0, 
                            ConvertPercentageToAttributeValue( SnowmanDamages[level] / 100f
                            ));
                    break;
                
                case 1: //coldfeet
                    foreach( var s in _coldFeetSlowStatus)
                    {
                        // The movement slow and the attack-speed slow both read the same table. An
                        // entry of 30 becomes -0.3 in every status of both lists.
                        s.Mod.Value = -SlowPercentages[level] / 100f;
                    }

                    foreach( var s in _coldFeetSlowAtkSpeedStatus)
                    {
                        s.Mod.Value = -SlowPercentages[level] / 100f;
                    }
                    break;
                
                case 2: //iceshield
                    foreach( var d in _iceShieldDamageDealer)
                    {
                        d.DamageSource.Value = Actor.Attribute.GetAttributeBaseValue("attack");
                        d.DamageSource
                            .SetModifierValue(
                                0, 
                                ConvertPercentageToAttributeValue( 
                                    IceShieldDamages[level] /100f
                                    ));

                        // The area task's hits only land on what the owning actor treats as
                        // enemies, so the mask is copied from the actor each time this case runs.
                        d.GetComponent<AreaDamageTask>().EnemyMask = Actor.EnemyLayerMask;
                    }
                    break;
                
                case 3: //unity
                    // A non-negative level turns the surface spawning on, and a negative level
                    // sets every spawn task to ignore.
                    if( level >= 0)
                    {
                        foreach( var s in _spawnUnitySurfaceTask)
                        {
                            s.Ignore = false;
                        }
                    }
                    else
                    {
                        foreach( var s in _spawnUnitySurfaceTask)
                        {
                            s.Ignore = true;
                        }
                    }

                    // Sub-status order matters here: slot 0 receives the BuffSpeedPercentages
                    // entry and slot 1 receives the BuffEvasionPercentages entry.
                    var speedAtkStatus = _unityBuff.SubStatuses[0] as AttributeStatus;
                    var speedMoveStatus = _unityBuff.SubStatuses[1] as AttributeStatus;

                    speedAtkStatus.Mod.Value = BuffSpeedPercentages[level] / 100f;
                    speedMoveStatus.Mod.Value = BuffEvasionPercentages[level] / 100f;

                    break;
                
                case 4: //rebirth
                    // The cooldown is stored as given, not divided by 100.
                    _rebirthSkill.Cooldown = RebirthCooldowns[level];
                    break;
                
                case 5: //debuffdamage
                    _debuffDamageStatus.Mod.Value = -DebuffDamagePercentages[level] / 100f;
                    // The debuff effect is attached to each ice shield damage dealer, so the
                    // damage debuff travels with ice shield hits.
                    foreach( var d in _iceShieldDamageDealer)
                    {
                        d.AddEffect( _debuffEffect);
                    }
                    break;
            }
        }
    }
}
