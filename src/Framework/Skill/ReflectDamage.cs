/*
 * Returns part of the damage the caster takes. While enabled it listens for "damresult" and acts
 * only when the caster is the defender and the skill is not locked. The reported damage multiplied
 * by _reflectPercentage becomes the dealer's value. That value goes back to the attacker, or, with
 * _reflectAround, to every in-sight enemy within _radius. UnityAwake makes the dealer's damage
 * raw, unevadable and flagged CannotHurt.
 */
using Framework.Character;
using Framework.Damage;
using Framework.Util;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Skill
{
    public class ReflectDamage : BaseSkill
    {
        [SerializeField]
        DamageDealer _damageDealer;

        [SerializeField]
        bool _reflectAround;

        [SerializeField]
        [HideConditional("_reflectAround", true)]
        float _radius;

        [SerializeField]
        [Range(0, 100)]
        float _reflectPercentage;
        public float ReflectPercentage
        {
            get { return _reflectPercentage; }
            set { _reflectPercentage = value; }
        }

        [SerializeField]
        DamageType _reflectDamageType;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            // These flags are set once on the shared DamageSource, and every reflected hit reuses
            // that source.
            _damageDealer.DamageSource.CannotEvade = true;
            _damageDealer.DamageSource.CannotHurt = true;
            _damageDealer.DamageSource.Type = DamageType.RAW;
        }

        void OnAfterCalculation(Actor attacker, Actor defender, float damage, int skillId)
        {
            if (IsLocked || defender == null || attacker == null)
            {
                return;
            }

            if(defender != Caster)
            {
                return;
            }

            // The value is overwritten on each message, so every reflection uses only the damage
            // from the hit that triggered it.
            _damageDealer.DamageSource.Value = damage * _reflectPercentage;

            if (_reflectAround)
            {
                foreach (Actor actor in Caster.TargetFinder.InSightEnemy)
                {
                    if(actor != null)
                    {
                        float dist = Vector3.SqrMagnitude(actor.CachedTransform.position - Caster.CachedTransform.position);
                        // Squared comparison: a radius of 3 includes enemies within 9 squared
                        // units. The original attacker is hit in this mode only if it is in sight
                        // and inside the radius.
                        if(dist <= _radius * _radius)
                        {
                            // The caster, as defender, is passed as the dealer's source, and the
                            // hit is tagged with this skill's Id.
                            _damageDealer.DealDamage(defender, actor, Id);
                        }

                    }
                }

            }
            else
            {
                _damageDealer.DealDamage(defender, attacker, Id);

            }

        }
    }
}
