/*
 * Grants the parent Actor a shield and an armor modifier while running. StartStatus adds
 * _shieldBuff plus _shieldHpPercentage of max health to the general shield and applies _armorBuff.
 * Execute stops the status when the shield reaches zero. End zeroes the shield and removes every
 * modifier this status owns.
 */
using UnityEngine;
using Framework.Attributes;
using Framework.Character;

namespace Framework.Status
{
    public class DreamShield : BaseStatus
    {        
        [SerializeField]
        [Range(0, 5000)]
        private float _shieldBuff;
        [SerializeField]
        [Range(0, 1)]
        private float _shieldHpPercentage;
        [SerializeField]
        private ModifierData _armorBuff;
        
        private Actor _actor;

        public ModifierData ArmorBuff
        {
            get { return _armorBuff; }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if(_actor != null)
            {
                // Example: _shieldBuff 50, _shieldHpPercentage 0.1 and 1000 max health give 50 +
                // 100 = 150 shield, added to any existing shield.
                float shieldAmount = _shieldBuff + (_shieldHpPercentage * _actor.Health.MaxHealth);

                Health health = _actor.Health as Health;
                health.CurrentShield += shieldAmount;

                _actor.Attribute.AddModifier(_armorBuff.AttributeName, _armorBuff.Modifier, this);
            }
        }

        public override void SetActiveRenderer(bool active)
        {
            base.SetActiveRenderer(active);
            // Requires at least one child, toggled with the base renderer.
            this.transform.GetChild(0).gameObject.SetActive(active);
        }

        protected override void End()
        {
            base.End();
            if(_actor != null)
            {
                Health health = _actor.Health as Health;
                // Clears the whole shield, not only the amount this status added.
                health.CurrentShield = 0;

                _actor.Attribute.RemoveModifiersFromSource(this);

            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                Health health = _actor.Health as Health;
                if(health.CurrentShield <= 0)
                {
                    Stop();
                }
            }
        }
    }
}
