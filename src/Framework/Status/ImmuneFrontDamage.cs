/*
 * Cancels frontal damage to the parent Actor. It listens for hit messages and, while running, adds
 * a temporary defender modifier to "dmg receive mul" whenever the attacker is in front of the
 * Actor. Hits from skills tagged ONE_HIT are affected only when _immuneOneHit is set.
 */
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Attributes;

namespace Framework.Status
{
    public class ImmuneFrontDamage : BaseStatus
    {
        [SerializeField]
        private bool _immuneOneHit;
        
        private Character.Actor _actor;
        private AttributeModifier _mod;

        protected override void Awake()
        {
            base.Awake();

            _mod = new AttributeModifier(-1f, AttributeModType.PercentMult);

            // Subscribed for the component's whole lifetime; OnHit returns early unless the status
            // is running and the hit's id is this Actor's.
            Messenger.AddListener<Character.Actor, int, int>("hit", this.OnHit);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<Character.Actor, int, int>("hit", this.OnHit);
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();            
        }

        private void OnHit(Character.Actor attacker, int id, int skillId)
        {
            if(!this.IsRunning || _actor == null || _actor.gameObject.GetInstanceID() != id)
            {
                return;
            }

            if (attacker.IsInFrontOf(_actor))
            {
                // Looks the skill up on the attacker by id; its ONE_HIT tag decides which branch
                // applies.
                Skill.BaseSkill skill = attacker.SkillEngine.GetSkillById(skillId);
                if (skill.HasTag(Skill.SkillTag.ONE_HIT))
                {
                    if (_immuneOneHit)
                    {
                        _actor.DamageCalculator.AddDefenderTemporaryModifier("dmg receive mul", _mod);    
                    }
                }
                else
                {
                    _actor.DamageCalculator.AddDefenderTemporaryModifier("dmg receive mul", _mod); 
                }
            }
        }
    }
}
