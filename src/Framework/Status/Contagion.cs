/*
 * Spreads a configured status from a dying target. While running, it listens for damage results.
 * When the Actor wearing it deals a hit at least as large as the defender's current health, it
 * adds the _status prefab to that defender, with the attacker as source.
 */
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Status
{
    public class Contagion : BaseStatus
    {
        [SerializeField]
        private GameObject _status = null;
        private Character.Actor _actor;

        protected override void Awake()
        {
            base.Awake();

            Messenger.AddListener<Character.Actor, Character.Actor, float, int>("damresult", this.OnAfterDamageCalculation);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<Character.Actor, Character.Actor, float, int>("damresult", this.OnAfterDamageCalculation);
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
        }
        
        private void OnAfterDamageCalculation(Character.Actor attacker, Character.Actor defender, float damage, int skillId)
        {            
            // Only hits dealt by this status's own Actor count; other attackers' damage messages
            // are ignored, as are messages before StartStatus or after the status stops.
            if (!this.IsRunning || defender == null || attacker == null || attacker != _actor)
            {
                return;
            }

            // Example: a defender at 30 health taking 30 damage gives 30 <= 30, so the status
            // spreads; 29 damage would not.
            if (defender.Health.CurrentHealth <= damage)
            {
                defender.StatusEngine.AddStatus(attacker.gameObject, this.gameObject.GetInstanceID(), _status, true);
            }
        }
    }
}
