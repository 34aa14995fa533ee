/*
 * Combines physical immunity with a magical damage modifier. StartStatus adds the
 * _immunePhysicalDamage status prefab to the parent Actor under this status's source. It also
 * applies a PercentAdd modifier to "magical dmg mul". End removes both.
 */
using UnityEngine;
using TelraNor.Attributes;

namespace Framework.Status
{
    public class Ghost : BaseStatus
    {
        [SerializeField]
        private GameObject _immunePhysicalDamage = null;
        [SerializeField]
        private float _magicalDamageReceiveModValue;

        private Character.Actor _actor;
        private BaseStatus _immuneStatus;

        private AttributeModifier _magicalReceiveDamageMod;

        protected override void Awake()
        {
            base.Awake();

            // Built once in Awake from the serialized value, so the same modifier instance is
            // added and later removed by reference.
            _magicalReceiveDamageMod = new AttributeModifier(_magicalDamageReceiveModValue, AttributeModType.PercentAdd);            
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                // The created status is kept so End clears exactly that instance; it stays null if
                // the engine returns none.
                _immuneStatus = _actor.StatusEngine.AddStatus(this.SourceGameObject, this.SourceId, _immunePhysicalDamage, false);

                if (_actor.Attribute != null)
                {
                    _actor.Attribute.AddModifier("magical dmg mul", _magicalReceiveDamageMod, this.gameObject);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                if(_immuneStatus != null)
                {
                    _actor.StatusEngine.ClearStatus(_immuneStatus, false);
                }

                if (_actor.Attribute != null)
                {
                    _actor.Attribute.RemoveModifier("magical dmg mul", _magicalReceiveDamageMod);
                }
            }
        }
    }
}
