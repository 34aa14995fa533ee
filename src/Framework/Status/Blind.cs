/*
 * While active, attaches this object's TemporaryAttributeEffect to the DamageDealer of the parent
 * Actor's normal attack, which is skill id -1. The effect is detached at End. RequireComponent
 * guarantees the effect exists on the same object.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    [RequireComponent(typeof(TemporaryAttributeEffect))]
    public class Blind : BaseStatus
    {
        private TemporaryAttributeEffect _tempEffect;

        private DamageDealer _damageDealer;

        private Actor _actor;


        protected override void Awake()
        {
            base.Awake();

            _tempEffect = GetComponent<TemporaryAttributeEffect>();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // The normal attack skill is looked up each time the status starts, and its
                // DamageDealer comes from that skill's children.
                _damageDealer = _actor.SkillEngine.GetSkillById(-1)
                    .GetComponentInChildren<DamageDealer>();

                _damageDealer.AddEffect(_tempEffect);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _damageDealer != null)
            {
                _damageDealer.RemoveEffect(_tempEffect);
            }
        }
    }
}
