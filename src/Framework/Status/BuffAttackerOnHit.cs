/*
 * While enabled, listens to "begincal", which is raised before damage is worked out. When the
 * defender is this status's parent Actor, a temporary attacker modifier is added to that actor's
 * DamageCalculator, so whoever hits the carrier gets the configured buff. _actor is set only in
 * StartStatus, so messages before that are ignored.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    public class BuffAttackerOnHit : BaseStatus
    {
        #region INSPECTOR_VARIABLE

        [SerializeField] private ModifierData _modData;

        #endregion

        private Actor _actor;

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal",
                OnBeforeDamage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal",
                OnBeforeDamage);
        }

        #region IMPL_BASE_STATUS

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
        }

        #endregion

        private void OnBeforeDamage(Actor attacker, Actor defender, DamageSource source, int sourceSkillId)
        {
            // Only hits on the carrier count; hits on other actors pass through untouched.
            if (_actor == null || defender == null || _actor != defender)
                return;

            _actor.DamageCalculator.AddAttackerTemporaryModifier(_modData.AttributeName, _modData.Modifier);
        }
    }
}
