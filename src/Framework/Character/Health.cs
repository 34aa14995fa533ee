/*
 * Tracks an actor's health and shield. Damage arrives as a "dtd" broadcast and goes through a
 * damage-type step; the shield then soaks what it can and the rest lowers health. Healing arrives
 * as "hchange" and may be scaled by a "healing mul" attribute. The CurrentHealth setter clamps
 * every change and broadcasts "hzero" or "hfull" once per transition, only while Initialized is
 * true. Initialize registers both listeners, which OnDestroy removes.
 */
using Framework.Attributes;
using Framework.Damage;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class Health : IHealth
    {
        [SerializeField, Range(1, 10000)]
        private float _maxHealth;

        [SerializeField]
        private float _currentHealth;

        [SerializeField]
        private float _maxShield;

        [SerializeField]
        private float _currentShield;

        [SerializeField]
        private bool _invincible;

        private AttributeGroup _attributeGroup;

        /// <summary>
        /// Edge flags that keep the zero and full broadcasts from repeating while health stays at
        /// that edge.
        /// </summary>
        private bool _isZero;
        private bool _isFull;
        private bool _isShieldZero;
        private bool _isShieldFull;

        public override bool Invincible
        {
            get { return _invincible; }
            set { _invincible = value; }
        }

        /// <summary>
        /// Clearing these flags and Initialized means the next zero or full is broadcast again once
        /// the component is initialized anew.
        /// </summary>
        public override void Reset()
        {
            _isZero = false;
            _isFull = false;
            Initialized = false;
        }

        public override float MaxHealth
        {
            get
            {
                return _maxHealth;
            }
            set
            {
                // Raising the maximum raises current health by the same amount: max 100 to 150
                // with 80 current gives 130. Lowering it leaves current health unchanged until the
                // next set clamps it.
                if (value > _maxHealth)
                {
                    float diff = value - _maxHealth;
                    _maxHealth = value;
                    CurrentHealth += diff;
                }
                else
                {
                    _maxHealth = value;
                }
            }
        }

        public override float CurrentHealth
        {
            get
            {
                return _currentHealth;
            }

            set
            {
                if (float.IsNaN(value))
                {
                    return;
                }
                // For example, with max 100 a set of 120 clamps to 100, fires hfull if health was
                // not already full, and marks it full.
                _currentHealth = Mathf.Clamp(value, MinHP, _maxHealth);
                if (_currentHealth <= 0)
                {
                    if (Initialized && !_isZero)
                    {
                        Messenger.Broadcast<int>("hzero", gameObject.GetInstanceID());
                    }
                    _isZero = true;
                    _currentHealth = 0;
                }
                else if (_currentHealth >= _maxHealth)
                {
                    if (Initialized && !_isFull)
                    {
                        Messenger.Broadcast<int>("hfull", gameObject.GetInstanceID());
                    }
                    _isFull = true;
                    _currentHealth = _maxHealth;
                }
                else if (_currentHealth > 0 && _currentHealth < _maxHealth)
                {
                    _isFull = false;
                    _isZero = false;
                }
            }
        }

        public override float CurrentHealthPercentage
        {
            get
            {
                // A maximum of 0 gives NaN or infinity here.
                return _currentHealth / _maxHealth;
            }
        }

        public float CurrentShield
        {
            get
            {
                return _currentShield;
            }
            set
            {
                if (float.IsNaN(value))
                {
                    return;
                }
                // The shield value is not clamped to MaxShield or to zero here.
                _currentShield = value;
            }
        }

        public float MaxShield
        {
            get
            {
                return _maxShield;
            }
            set
            {
                _maxShield = value;
            }
        }

        public float CurrentShieldPercentage
        {
            get
            {
                return _currentShield / _maxShield;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            _attributeGroup = GetComponent<AttributeGroup>();
            Messenger.AddListener<int, float>("hchange", OnHealthChange);
            Messenger.AddListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
            Messenger.RemoveListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
        }

        /// <summary>
        /// Returns the damage the shield could not absorb. Shield 60 and damage 50 leave 10 shield
        /// and return 0. Shield 30 and damage 50 empty it and return 20. Equal values empty it and
        /// return 0.
        /// </summary>
        private float DamageShield(float damage)
        {
            if (_currentShield <= 0)
            {
                return damage;
            }
            if (_currentShield > damage)
            {
                CurrentShield -= damage;
                return 0;
            }
            float left = damage - _currentShield;
            CurrentShield = 0;
            return left;
        }

        private void DamageHealth(float damage)
        {
            CurrentHealth -= damage;
        }

        private void OnDamageToHealth(Actor attacker, Actor defender, float finalDamage, DamageSource damageSource)
        {
            // Skips damage when invincible, already at zero, or aimed at another object.
            if (Invincible || CurrentHealth <= 0 || defender == null || defender.gameObject != gameObject)
            {
                return;
            }
            DamageHealth(DamageShield(DamageShieldDamageType(damageSource.Type, finalDamage)));
        }

        private void OnHealthChange(int id, float diff)
        {
            if (id != gameObject.GetInstanceID())
            {
                return;
            }
            // Only positive changes are handled. The buffh broadcast carries the raw amount before
            // the multiplier, so 10 with a healing mul of 1.5 broadcasts 10 and heals 15.
            if (diff > 0)
            {
                Messenger.Broadcast<GameObject, float>("buffh", gameObject, diff);
                if (_attributeGroup != null && _attributeGroup.HasAttribute("healing mul"))
                {
                    diff *= _attributeGroup.GetAttributeValue("healing mul");
                }
                CurrentHealth += diff;
            }
        }
    }
}
