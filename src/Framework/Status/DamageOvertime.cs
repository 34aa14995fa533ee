/*
 * Deals periodic damage and tints the parent Actor while running. StartStatus configures the
 * DamageDealer's DamageSource with this status's flat and percentage damage. Execute accumulates
 * frame time and calls DealDamage once per _period, with the Actor above the source object as
 * attacker. End resets the tint to white. The tint colour follows the POISON or BURNING tag.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Character;

namespace Framework.Status
{
    public class DamageOvertime : BaseStatus
    {
        [SerializeField]
        private float _damagePerSec;
        [SerializeField, Range(0,1)]
        private float _healthPercentagePerSec;
        [SerializeField]
        [Range(0,100)]
        private float _period = 1f;
        [SerializeField]
        private DamageDealer _damageDealer = null;

        /// <summary>
        /// Seconds since the last tick; StartStatus seeds it with _period so the first Execute
        /// ticks at once.
        /// </summary>
        private float _timer;
        private Actor _actor;
        private Actor _owner;
        private Color _color;

        public int TargetId { get; private set; }

        public float DamagePercentage
        {
            get
            {
                return _healthPercentagePerSec;
            }
            set
            {
                _healthPercentagePerSec = value;
            }
        }

        public float Damage
        {
            get
            {
                return _damagePerSec;
            }
            set
            {                
                _damagePerSec = value;
            }
        }

        public DamageDealer DamageDealer
        {
            get
            {
                return _damageDealer;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            if (_damageDealer != null)
            {
                // Set in Awake so the damage source is already marked CannotHurt before
                // StartStatus configures the rest.
                _damageDealer.DamageSource.CannotHurt = true;
            }
        }  

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            // The attacker for each tick is the Actor above SourceGameObject, so SourceGameObject
            // must be set before StartStatus.
            _owner = SourceGameObject.GetComponentInParent<Actor>();
            if (_actor != null)
            {
                _timer = _period;
                TargetId = CachedTransform.parent.gameObject.GetInstanceID();

                DamageSource damageSource = _damageDealer.DamageSource;
                // Adds to the values already on the damage source rather than replacing them.
                damageSource.Value += this.Damage;
                damageSource.DamageHealthPercentage += _healthPercentagePerSec;
                damageSource.CannotEvade = true;
                damageSource.CannotHurt = true;
                damageSource.Method = MethodType.OVERTIME;

                _color = Color.white;
                // POISON is checked first, so a status tagged both POISON and BURNING tints green;
                // with neither tag the tint stays white.
                if(this.HasTag(StatusTag.POISON))
                {
                    _color = ColorValue.GREEN;
                }
                else if(this.HasTag(StatusTag.BURNING))
                {
                    _color = ColorValue.RED;
                    _color.a = 0.6f;
                }
            }
        }

        protected override void End()
        {
            base.End();
            if (_actor != null)
            {
                _actor.AnimationEngine.SetTintColor(ColorValue.WHITE);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                // Set on every Execute, not only once, so the status tint is restored each frame
                // while it runs.
                _actor.AnimationEngine.SetTintColor(_color);

                _timer += Time.deltaTime;
                // Example: with _period 1 and _timer seeded at 1, the first frame gives 1 + dt >=
                // 1, so damage is dealt and the timer resets to 0; the next tick comes after
                // another second of frames.
                if (_timer >= _period)
                {
                    _timer = 0;

                    if (_damageDealer != null)
                    {
                        _damageDealer.DealDamage(_owner, _actor, -999);
                    }                    
                }
            }
        }
    }
}
