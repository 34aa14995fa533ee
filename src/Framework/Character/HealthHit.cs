/*
 * Keeps health that changes only through messages. Initialize subscribes to "hchange" for healing
 * and to "dtd" for damage, both filtered to this GameObject, and OnDestroy removes the same two
 * listeners. The setter clamps each value to [MinHP, _maxHealth] and latches at zero or at the
 * maximum. It broadcasts "hzero" or "hfull" only on the first crossing and only once Initialized
 * is set. Reset clears the latches and Initialized for reuse.
 */
using UnityEngine;

using Framework.Damage;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class HealthHit : IHealth
    {
        [SerializeField]
        [Range(1f, 1000f)]
        private float _maxHealth;
        [SerializeField]
        private float _currentHealth;
        [SerializeField]
        private bool _invincible;
        private bool _isZero;
        private bool _isFull;

        public override bool Invincible
        {
            get
            {
                return _invincible;
            }

            set
            {
                _invincible = value;
            }
        }

        public override float MaxHealth
        {
            get
            {
                return _maxHealth;
            }

            set
            {
                _maxHealth = value;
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
                // NaN would pass through Mathf.Clamp and compare false against every bound, so it
                // is dropped and the old value kept.
                if (float.IsNaN(value))
                {
                    return;
                }

                _currentHealth = Mathf.Clamp(value, MinHP, _maxHealth);
                // A result at or below zero is pinned to exactly 0. For example, 10 health minus
                // 25 damage gives -15, which becomes 0 whenever MinHP allows it.
                if (_currentHealth <= 0f)
                {
                    // Writes made before Initialized still set the latch but send nothing. So a
                    // health that starts full announces "hfull" only after it has first dropped
                    // below full.
                    if (Initialized && !_isZero)
                    {
                        Messenger.Broadcast("hzero", gameObject.GetInstanceID());
                    }

                    _isZero = true;
                    _currentHealth = 0f;
                }
                else if(_currentHealth >= _maxHealth)
                {
                    if (Initialized && !_isFull)
                    {
                        Messenger.Broadcast("hfull", gameObject.GetInstanceID());
                    }

                    _isFull = true;
                    _currentHealth = _maxHealth;
                }
                else if (_currentHealth > 0f && _currentHealth < _maxHealth)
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
                return _currentHealth / _maxHealth;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // These subscriptions are paired with the removals in OnDestroy, so Initialize is
            // expected once per lifetime between Resets.
            Messenger.AddListener<int, float>("hchange", OnHealthChange);
            Messenger.AddListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
            Messenger.RemoveListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
        }

        private void OnHealthChange(int id,float diff)
        {
            // The first test keeps only messages for this object's id. The other tests stop
            // non-positive changes when health is already at zero or the object is invincible.
            if(id != gameObject.GetInstanceID() || (CurrentHealth <= 0 && diff <=0f) || (Invincible && diff<=0f))
            {
                return;
            }

            // Negative diffs never change health here; damage arrives only through "dtd". A diff
            // of 0 still runs the setter and can fire "hfull" at maximum.
            if (diff >= 0)
            {
                CurrentHealth += diff;
            }

        }
        /// <summary>
        /// Damage is applied only when this GameObject is the defender, and never while invincible
        /// or already at zero. The finalDamage value is subtracted as given and then clamped by the
        /// setter.
        /// </summary>
        private void OnDamageToHealth(Actor attacker, Actor defender, float finalDamage, DamageSource damageSource)
        {
            if (Invincible)
            {
                return;
            }

            if (CurrentHealth <= 0)
            {
               return;
            }

            if (defender == null || defender.gameObject != gameObject)
            {
                return;
            }


            CurrentHealth -= finalDamage;
        }

        public override void Reset()
        {
            _isZero = false;
            _isFull = false;

            Initialized = false;
        }
    }
}
