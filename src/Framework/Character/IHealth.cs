/*
 * Base of every health component (Health, HealthHit, HealthDuration). Despite the I- prefix it is
 * an abstract component, so it can be serialized and fetched with GetComponent<IHealth>(). Each
 * subclass keeps its own current and maximum health; the setters clamp to [MinHP, MaxHealth] and
 * broadcast "hzero"/"hfull" only once Initialized is set (the attribute updater sets it after it
 * has filled health from the "hp" attribute). Shields per damage type live here: a status adds
 * shield points for one type, and damage of that type is absorbed by them before anything else.
 */
using System.Collections.Generic;
using Framework.Damage;
using UnityEngine;

namespace Framework.Character
{
    public abstract class IHealth : MonoBehaviour
    {
        /// <summary>
        /// Lowest value the health setters clamp to; 0 means health never goes below zero.
        /// </summary>
        [SerializeField]
        private float _minHP = 0f;

        /// <summary>
        /// Remaining shield points per damage type.
        /// </summary>
        private Dictionary<DamageType, float> _typedShields;

        public abstract bool Invincible { get; set; }

        public abstract float MaxHealth { get; set; }

        public abstract float CurrentHealth { get; set; }

        public abstract float CurrentHealthPercentage { get; }

        /// <summary>
        /// While false the setters still clamp and latch but send no "hzero"/"hfull" broadcast.
        /// </summary>
        public bool Initialized { get; set; }

        public float MinHP
        {
            get { return _minHP; }
            set { _minHP = value; }
        }

        /// <summary>
        /// Clears the per-type shields. Subclasses also clear their latches and Initialized.
        /// </summary>
        public virtual void Reset()
        {
            if (_typedShields != null)
            {
                _typedShields.Clear();
            }
        }

        /// <summary>
        /// Called once by the actor in Awake, before the engines. Subclasses call it first and then
        /// subscribe to the health messages.
        /// </summary>
        public virtual void Initialize()
        {
            if (_typedShields == null)
            {
                _typedShields = new Dictionary<DamageType, float>();
            }
        }

        /// <summary>
        /// Adds shield points against one damage type; they add up with what is left.
        /// </summary>
        public void AddShieldDamageType(DamageType type, float amount)
        {
            SetShieldDamageType(type, GetShieldDamageType(type) + amount);
        }

        public void SetShieldDamageType(DamageType type, float amount)
        {
            if (_typedShields == null)
            {
                _typedShields = new Dictionary<DamageType, float>();
            }
            _typedShields[type] = amount > 0f ? amount : 0f;
        }

        public float GetShieldDamageType(DamageType type)
        {
            float amount;
            if (_typedShields != null && _typedShields.TryGetValue(type, out amount))
            {
                return amount;
            }
            return 0f;
        }

        /// <summary>
        /// Lets the shield of the damage's type absorb what it can and returns the rest. A shield
        /// of 30 against 50 damage is emptied and 20 is returned; a shield of 60 keeps 10 and 0 is
        /// returned.
        /// </summary>
        public float DamageShieldDamageType(DamageType type, float damage)
        {
            float shield = GetShieldDamageType(type);
            if (shield <= 0f || damage <= 0f)
            {
                return damage;
            }
            if (shield > damage)
            {
                _typedShields[type] = shield - damage;
                return 0f;
            }
            _typedShields[type] = 0f;
            return damage - shield;
        }
    }
}
