/*
 * Serializable description of one kind of hit. It holds a damage attribute whose computed value is
 * the hit amount, a share of the defender's maximum health, a damage type and delivery method, and
 * flags that skip evasion, the hurt roll or the HealthHit rule. HitPosition and SourceSkillId are
 * not serialized; they are set for each hit.
 */
using System;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Damage
{
    [Serializable]
    public class DamageSource
    {
        [SerializeField] private TelraNor.Attributes.Attribute _damage;
        /// <summary>
        /// The 0..1 range is enforced only in the inspector; the property setter accepts any value.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float _damageHealthPercentage;
        [SerializeField] private DamageType _type;
        [SerializeField] private MethodType _method;
        [SerializeField] private bool _cannotEvade;
        [SerializeField] private bool _cannotHurt;
        [SerializeField] private bool _ignoreHealthHit;

        public float Value
        {
            // The getter returns the attribute's computed Value while the setter writes its
            // BaseValue, so a read after a write can differ when modifiers are present.
            get { return _damage.Value; }
            set { _damage.BaseValue = value; }
        }

        public Vector3 HitPosition { get; set; }

        /// <summary>
        /// Recalculates right away so Value reflects the changed modifier.
        /// </summary>
        public void SetModifierValue(int index, float value)
        {
            _damage.GetModifier(index).Value = value;
            _damage.RecalculateValue();
        }

        public void AddModifier(AttributeModifier mod)
        {
            _damage.AddModifier(mod);
        }

        public void RemoveModifier(AttributeModifier mod)
        {
            _damage.RemoveModifier(mod);
        }

        public float DamageHealthPercentage
        {
            get { return _damageHealthPercentage; }
            set { _damageHealthPercentage = value; }
        }

        public DamageType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public MethodType Method
        {
            get { return _method; }
            set { _method = value; }
        }

        public int SourceSkillId { get; set; }

        public bool CannotEvade
        {
            get { return _cannotEvade; }
            set { _cannotEvade = value; }
        }

        public bool CannotHurt
        {
            get { return _cannotHurt; }
            set { _cannotHurt = value; }
        }

        public bool IgnoreHealthHit
        {
            get { return _ignoreHealthHit; }
            set { _ignoreHealthHit = value; }
        }
    }
}
