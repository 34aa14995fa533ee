/*
 * Keeps health that drains by one point per second of scaled game time while not invincible. It
 * broadcasts once when health reaches zero and once when it reaches the maximum. Reaching zero
 * also sets to zero the health component of the type chosen in _forcedZeroHealthType, which
 * Initialize caches, so a linked health ends with this one. The _isZero and _isFull latches stop
 * each broadcast from repeating until health is back strictly between the bounds. Reset clears the
 * latches and Initialized so a later Initialize starts fresh.
 */
using UnityEngine;

using Framework.Damage;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class HealthDuration : IHealth
    {
        [SerializeField]
        [Range(1f, 1000f)]
        private float _maxHealth;
        [SerializeField]
        private float _currentHealth;
        [SerializeField]
        private bool _invincible;

        [SerializeField]
        [TypeReferences.ClassImplements(typeof(IHealth))]
        private TypeReferences.ClassTypeReference _forcedZeroHealthType;
        /// <summary>
        /// Holds whatever GetComponent finds for the chosen type on this GameObject. It is null
        /// when no such component exists, and the zero branch checks for that.
        /// </summary>
        private IHealth _forcedZeroHealth;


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
                // Unity's overloaded comparison reports a destroyed object as null, so writes that
                // arrive after destruction are dropped before any broadcast.
                if (gameObject == null)
                {
                    return;
                }

                _currentHealth = Mathf.Max(value, 0f);
                // The zero check runs first. For example, with max 10, a value of -0.3 becomes 0
                // and both zero messages go out, but only on the first crossing. Later writes
                // while latched fall through every branch.
                if (!_isZero && _currentHealth <= 0f)
                {
                    _isZero = true;
                    _currentHealth = 0f;

                    if (_forcedZeroHealth != null)
                    {
                        _forcedZeroHealth.CurrentHealth = 0f;
                    }

                    // "hduend" is always sent just before "hzero". Both carry this GameObject's
                    // instance id, which listeners compare against.
                    Messenger.Broadcast("hduend", gameObject.GetInstanceID());
                    Messenger.Broadcast("hzero", gameObject.GetInstanceID());
                }
                else if(!_isFull && _currentHealth >= _maxHealth)
                {
                    _isFull = true;
                    _currentHealth = _maxHealth;
                    Messenger.Broadcast("hfull", gameObject.GetInstanceID());
                }
                else if (_currentHealth > 0f && _currentHealth < _maxHealth)
                {
                    // Only a value strictly inside (0, max) re-arms both latches. For example,
                    // with max 10, 9.5 re-arms them, while a value of exactly 10 does not.
                    _isFull = _isZero = false;
                }
            }
        }

        public override float CurrentHealthPercentage
        {
            get
            {
                // There is no guard against a zero maximum; the inspector range keeps it at 1 or
                // more. For example, 25 of 50 gives 0.5 for the health bar.
                return _currentHealth / _maxHealth;
            }
        }

        public override void Reset()
        {
            _isZero = _isFull = false;
            Initialized = false;
        }

        public override void Initialize()
        {
            base.Initialize();

            //cache yoke unit
            _forcedZeroHealth = GetComponent(_forcedZeroHealthType.Type) as IHealth;
        }

        private void Update()
        {
            if (_invincible)
            {
                return;
            }

            // A full bar with max 30 empties in 30 seconds of game time. Pausing time scale pauses
            // the drain.
            CurrentHealth -= Time.deltaTime;
        }
    }
}
