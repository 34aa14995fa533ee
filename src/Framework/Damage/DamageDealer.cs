/*
 * Deals hits from an inspector-configured DamageSource to a defender, and leaves the number to the
 * defender's own damage calculator. Each DealDamage overload fills in the attacker (falling back
 * to Owner), the skill ID and the hit position on the shared source. It then broadcasts
 * "begincal", runs BEFORE effects and calculates, and runs AFTER effects only if the calculation
 * succeeded. The source's base value follows the "attack" attribute of the assigned base-damage
 * group through a listener, which the property setter, Start and OnDestroy keep registered at most
 * once.
 */
using System;
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Damage
{
    public class DamageDealer : BaseDamageDealer
    {
        /// <summary>
        /// Its "attack" attribute feeds _source.Value through OnUpdateBaseDamage while the listener
        /// is registered.
        /// </summary>
        [SerializeField] private AttributeGroup _baseDamage;

        [SerializeField] [Background(ColorEnum.Blue)]
        private DamageSource _source;

        [SerializeField]
        [HideConditional("_applyEffect", false)]
        [Background(ColorEnum.Red)]
        private List<BaseDamageEffect> _damageEffects;

        /// <summary>
        /// When false, neither BEFORE nor AFTER effects run, but the hit itself is still
        /// calculated.
        /// </summary>
        [SerializeField] private bool _applyEffect = true;
        /// <summary>
        /// Cached in Awake and used as the hit position when there is no attacker.
        /// </summary>
        private Transform _trans;

        public DamageSource DamageSource
        {
            get { return _source; }
        }

        public AttributeGroup BaseDamageAttribute
        {
            get { return _baseDamage; }
            // Moves the "attack" listener from the old group to the new one, so at most one group
            // drives the source value.
            set
            {
                if (_baseDamage != null)
                {
                    _baseDamage.RemoveListener("attack", OnUpdateBaseDamage);
                }

                _baseDamage = value;

                if (_baseDamage != null)
                {
                    _baseDamage.AddListener("attack", OnUpdateBaseDamage);
                }
            }
        }

        public List<BaseDamageEffect> DamageEffects
        {
            get { return _damageEffects; }
        }

        public Actor Owner { get; set; }

        public bool CanApplyEffect
        {
            get { return _applyEffect; }
            set { _applyEffect = value; }
        }

        private void Awake()
        {
            _trans = transform;
        }

        private void Start()
        {
            // Removes before adding, so a listener the setter already added is not registered
            // twice.
            if (_baseDamage != null)
            {
                _baseDamage.RemoveListener("attack", OnUpdateBaseDamage);
                _baseDamage.AddListener("attack", OnUpdateBaseDamage);
            }
        }

        private void OnDestroy()
        {
            if (_baseDamage != null)
            {
                _baseDamage.RemoveListener("attack", OnUpdateBaseDamage);
            }
        }

        private void OnUpdateBaseDamage(float value)
        {
            // Writes the base value of the source's damage attribute, not its computed Value.
            _source.Value = value;
        }

        /// <summary>
        /// A dead defender returns false without touching the source or running effects.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId)
        {
            if (defender.Die) return false;
            if (attacker == null)
            {
                attacker = Owner;
            }

            // Every hit from this dealer shares one source object, so these per-hit fields hold
            // the values of the most recent call.
            _source.SourceSkillId = sourceSkillId;

            if (attacker != null)
            {
                _source.HitPosition = attacker.CachedTransform.position;
            }
            else
            {
                _source.HitPosition = _trans.position;
            }

            // Broadcast before any effect runs, with the source already carrying this hit's skill
            // ID and position.
            Messenger.Broadcast("begincal", attacker, defender, _source,
                _source.SourceSkillId);
            var lh = false;
            var ct = false;

            // BEFORE effects run even when the hit then turns out immune or evaded.
            if (_applyEffect && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE)
                        t.Apply(attacker, defender);
                }
            }

            // The defender's calculator decides immunity, armor effectiveness and the random roll;
            // with DefaultDamageCalculator success is always false, so AFTER effects never run.
            var success = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lh, out ct);

            if (_applyEffect && success && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER)
                        t.Apply(attacker, defender);
                }
            }

            return success;
        }

        /// <summary>
        /// Same sequence as the first overload, but it also reports whether this hit killed the
        /// defender; null effect entries are skipped.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit)
        {
            if (defender.Die)
            {
                lastHit = false;
                return false;
            }

            if (attacker == null)
            {
                attacker = Owner;
            }

            _source.SourceSkillId = sourceSkillId;

            if (attacker != null)
            {
                _source.HitPosition = attacker.CachedTransform.position;
            }
            else
            {
                _source.HitPosition = _trans.position;
            }

            Messenger.Broadcast("begincal", attacker, defender, _source,
                _source.SourceSkillId);
            var ct = false;


            if (_applyEffect && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t != null && t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE)
                        t.Apply(attacker, defender);
                }
            }

            var success = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit, out ct);

            if (_applyEffect && success && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t != null && t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER)
                        t.Apply(attacker, defender);
                }
            }

            return success;
        }

        /// <summary>
        /// Same sequence again, and it also reports crit, which only a physical hit can set.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit,
            out bool crit)
        {
            if (defender.Die)
            {
                lastHit = false;
                crit = false;
                return false;
            }

            if (attacker == null)
            {
                attacker = Owner;
            }

            _source.SourceSkillId = sourceSkillId;

            if (attacker != null)
            {
                _source.HitPosition = attacker.CachedTransform.position;
            }
            else
            {
                _source.HitPosition = _trans.position;
            }

            Messenger.Broadcast("begincal", attacker, defender, _source,
                _source.SourceSkillId);

            if (_applyEffect && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t != null && t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE)
                        t.Apply(attacker, defender);
                }
            }

            var success = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit, out crit);

            if (_applyEffect && success && _damageEffects != null)
            {
                foreach (var t in _damageEffects)
                {
                    if (t != null && t.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER)
                        t.Apply(attacker, defender);
                }
            }

            return success;
        }

        public void AddEffect(BaseDamageEffect effect)
        {
            _damageEffects.Add(effect);
        }

        public void RemoveEffect(BaseDamageEffect effect)
        {
            _damageEffects.Remove(effect);
        }

        /// <summary>
        /// Copies selected source settings and Owner from another dealer and merges its effects.
        /// IgnoreHealthHit is not copied, and the other source's computed Value becomes this
        /// source's base value.
        /// </summary>
        public void CopyData(DamageDealer damageDealer)
        {
            _source.Value = damageDealer.DamageSource.Value;
            _source.Type = damageDealer.DamageSource.Type;
            _source.Method = damageDealer.DamageSource.Method;
            _source.DamageHealthPercentage = damageDealer.DamageSource.DamageHealthPercentage;
            _source.SourceSkillId = damageDealer.DamageSource.SourceSkillId;
            _source.CannotEvade = damageDealer.DamageSource.CannotEvade;
            _source.CannotHurt = damageDealer.DamageSource.CannotHurt;
            Owner = damageDealer.Owner;

            // Effects already in this list, compared by reference, are not added twice, and
            // existing effects are kept.
            foreach (var t in damageDealer.DamageEffects)
            {
                if (!_damageEffects.Contains(t))
                {
                    _damageEffects.Add(t);
                }
            }
        }
    }
}
