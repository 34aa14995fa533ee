/*
 * Turns health sacrificed by the parent actor into a flat bonus on a damage source, equal to a
 * fixed fraction of the amount.
 */
using UnityEngine;
using Framework.Character;
using Framework.Damage;
using TelraNor.Attributes;
using TelraNor.EventSystem;
namespace Framework.Skill
{
    public class BuffUsingSacrificeHealth : MonoBehaviour
    {
        [SerializeField]
        private DamageDealer _damageDealer;
        [SerializeField]
        [Range(0, 1)]
        private float _percentage;
        private Actor _actor;
        private AttributeModifier _mod;

        private void OnEnable()
        {
            Messenger.AddListener<int, float>("sachealth", OnSacrificeHealth);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int, float>("sachealth", OnSacrificeHealth);
        }

        private void Awake()
        {
            _actor = GetComponentInParent<Actor>();        
            // One modifier instance is reused, and each message overwrites its value before adding
            // it again.
            _mod = new AttributeModifier(0, AttributeModType.Flat);
        }

        private void OnSacrificeHealth(int id, float amount)
        {
            // Messages carrying other actors' instance ids are ignored.
            if (id != _actor.gameObject.GetInstanceID()) return;
            // For example, 200 sacrificed at 0.25 gives a flat 50.
            _mod.Value = amount * _percentage;
            _damageDealer.DamageSource.AddModifier(_mod);
        }
    }
}
