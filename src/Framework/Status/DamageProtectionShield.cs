/*
 * Grants the parent Actor a shield against one damage type. StartStatus adds _shieldBuff plus
 * _shieldHpPercentage times the attack attribute to that type's shield. Execute stops the status
 * once that shield is used up. End sets the shield back to zero.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Character;

namespace Framework.Status
{
    public class DamageProtectionShield : BaseStatus
    {
        [SerializeField]
        private DamageType _damageType;
        [SerializeField]
        [Range(0,5000)]
        private float _shieldBuff;
        [SerializeField]
        [Range(0,1)]
        private float _shieldHpPercentage;

        private Actor _actor;

        public float ShieldPercentage
        {
            get
            {
                return _shieldHpPercentage;
            }
            set
            {
                _shieldHpPercentage = value;
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if(_actor != null)
            {
                // Example: _shieldBuff 100, _shieldHpPercentage 0.5 and attack 200 give 100 + 0.5
                // * 200 = 200 shield.
                float shieldAmount = _shieldBuff + (_shieldHpPercentage * _actor.Attribute.GetAttributeValue("attack"));

                Health health = _actor.Health as Health;
                health.AddShieldDamageType(_damageType, shieldAmount);                                
            }
        }

        public override void SetActiveRenderer(bool active)
        {
            base.SetActiveRenderer(active);
            // Requires at least one child, which is shown and hidden together with the base
            // renderer.
            this.transform.GetChild(0).gameObject.SetActive(active);
        }

        protected override void End()
        {
            base.End();
            if(_actor != null)
            {
                Health health = _actor.Health as Health;
                // Sets this type's whole shield to zero, not only the amount this status added.
                health.SetShieldDamageType(_damageType, 0f);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                Health health = _actor.Health as Health;
                if(health.GetShieldDamageType(_damageType) <= 0)
                {
                    Stop();
                }
            }            
        }
    }
}
