/*
 * Sends back part of any incoming damage of one type. While the component is enabled it listens
 * for "begincal". When the defender is the carrying actor and the source type matches, it writes a
 * share of the value into its own DamageSource. It then runs that source through the attacker's
 * damage calculator with the same attacker and defender arguments.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using Framework.Damage;
    using TelraNor.EventSystem;

    public class ReflectDamageStatus : BaseStatus
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _reflectPercentage;

        [SerializeField]
        private DamageType _reflectDamageType;

        [SerializeField]
        private DamageSource _damageSource;

        private Actor _actor;

        public float ReflectPercentage
        {
            get
            {
                return _reflectPercentage;
            }

            set
            {
                _reflectPercentage = value;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        protected override void Awake()
        {
            base.Awake();

            // The reused source is set up once here: it cannot be evaded, cannot hurt, is marked
            // REFLECT, and has the same type as the filter.
            _damageSource.CannotEvade = true;
            _damageSource.CannotHurt = true;
            _damageSource.Method = MethodType.REFLECT;
            _damageSource.Type = _reflectDamageType;
        }
        
        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            // The message is ignored unless the status has started, both actors are present, the
            // defender is this actor, and the damage type matches.
            if(_actor == null || defender == null || attacker == null || defender != _actor || source.Type != _reflectDamageType)
            {
                return;
            }

            // For example, incoming 200 with _reflectPercentage 0.25 gives 50.
            _damageSource.Value = source.Value * _reflectPercentage;

            // The crit and miss results of the reflected calculation are discarded.
            bool isCrit;
            bool isMiss;
            attacker.DamageCalculator.CalculateDamage(attacker, defender, _damageSource, out isCrit, out isMiss);
        }
        
        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
        }

        protected override void End()
        {
            base.End();
            // Clearing _actor makes the handler ignore messages after the status ends, even though
            // the listener stays registered until OnDisable.
            _actor = null;
        }
    }
}
