/*
 * Resolves one hit against the actor this component belongs to, turning a DamageSource into a
 * damage number by one of three formulas chosen by the source's damage type, then broadcasting the
 * result and marking a kill. Physical and magic hits read the defender's and attacker's attribute
 * groups for multipliers, after first pushing any queued temporary modifiers onto those groups.
 * CalculateDamage strips those modifiers again and empties both queues once the number is known,
 * so a queued modifier lasts for one calculation. Initialize must run before any other call, since
 * it creates the immunity table and both modifier queues.
 */
using System;
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
    public class DamageCalculator : MonoBehaviour, IDamageCalculator
    {
        /// <summary>
        /// One entry per DamageType value, all false after Initialize; a true entry makes
        /// CalculateDamage return false before any formula runs.
        /// </summary>
        private Dictionary<DamageType, bool> _immuneDict;

        /// <summary>
        /// Weight of the defender's armor in the physical reduction formula; at 0, armor is
        /// ignored.
        /// </summary>
        [SerializeField][Range(0, 3)] private float _armorEffectiveness = 1;
        /// <summary>
        /// Bounds of a UnityEngine.Random.Range roll that is multiplied into physical and magic
        /// damage; with both bounds at 1 the roll is always 1.
        /// </summary>
        [SerializeField] private float _attackerRandDamageMin = 1;
        [SerializeField] private float _attackerRandDamageMax = 1;

        /// <summary>
        /// Attacker and defender get separate queues, and each queue is the modifier source it
        /// registers, so Clear removes only what that queue added.
        /// </summary>
        private TemporaryModifier _attackerTempMods;
        private TemporaryModifier _defenderTempMods;

        public void Initialize()
        {
            var types = Enum.GetValues(typeof(DamageType));

            _immuneDict = new Dictionary<DamageType, bool>(types.Length);
            foreach (DamageType type in types)
            {
                _immuneDict.Add(type, false);
            }

            _attackerTempMods = new TemporaryModifier();
            _defenderTempMods = new TemporaryModifier();
        }

        public void SetImmuneDamageType(DamageType type, bool immune)
        {
            _immuneDict[type] = immune;
        }

        /// <summary>
        /// Returns false only on immunity or a physical evade; otherwise it returns true, even when
        /// the damage is zero. lastHit becomes true only for the hit that first sets defender.Die,
        /// and only the physical path can set crit.
        /// </summary>
        public bool CalculateDamage(Actor defender, Actor attacker, DamageSource source, out bool lastHit,
            out bool crit)
        {
            var success = true;
            crit = false;
            lastHit = false;
            var damage = 0f;

            // Immune hits return before any modifier is applied or cleared, so queued temporary
            // modifiers stay for the next call and no event is broadcast.
            var immune = _immuneDict[source.Type];
            if (immune) return false;

            // A DamageType with no case here leaves damage at 0 and success true.
            switch (source.Type)
            {
                case DamageType.PHYSICAL:
                    damage = CalculatePhysicalDamage(defender, attacker, source, out success, out crit);
                    break;
                case DamageType.MAGIC:
                    damage = CalculateMagicDamage(defender, attacker, source);
                    break;
                case DamageType.RAW:
                    damage = CalculateRawDamage(source, attacker, defender);
                    break;
            }

            // Clearing runs after every formula, including the raw one, which applies nothing; if
            // an actor or its attribute group is null, the matching queue is kept.
            if (attacker != null && attacker.Attribute != null)
            {
                _attackerTempMods.Clear(attacker.Attribute);
            }

            if (defender != null && defender.Attribute != null)
            {
                _defenderTempMods.Clear(defender.Attribute);
            }

            // Sent for every non-immune hit, including evades and zero results.
            Messenger.Broadcast("damresult", attacker, defender, damage, source.SourceSkillId);

            if (damage > 0)
            {
                Messenger.Broadcast("dtd", attacker, defender, damage, source);
                // Health is read after the "dtd" broadcast, so the lethal check sees health as it
                // stands once that broadcast returns; a defender already marked dead never yields
                // lastHit again.
                if (!defender.Die && defender.Health != null)
                {
                    if (defender.Health.CurrentHealth <= 0)
                    {
                        defender.Die = true;
                        Messenger.Broadcast("killby", defender, attacker, source.SourceSkillId);
                        lastHit = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Flat value plus a share of the defender's maximum health, with no armor, multipliers,
        /// floor or temporary modifiers. Example: Value 10, MaxHealth 200 and percentage 0.1 give
        /// 30.
        /// </summary>
        private float CalculateRawDamage(DamageSource source, Actor attacker, Actor defender)
        {
            return source.Value + defender.Health.MaxHealth * source.DamageHealthPercentage;
        }

        /// <summary>
        /// Steps in order: evasion roll, HealthHit shortcut, armor reduction, random roll, melee or
        /// range multiplier, boss multiplier, backstab, attacker and receive multipliers, crit,
        /// life steal, hurt roll, health-percentage bonus, then a floor of 2.
        /// </summary>
        private float CalculatePhysicalDamage(Actor defender, Actor attacker, DamageSource source, out bool success,
            out bool crit)
        {
            success = true;
            crit = false;

            var defenderAttribute = defender.Attribute;
            // Defender modifiers are applied before any attribute is read, so evasion and armor
            // already include them.
            _defenderTempMods.ApplyTemporaryModifiers(defenderAttribute);

            var evasionRate = defenderAttribute.GetAttributeValue("evasion");

            // An evaded hit returns 0 with success false, which makes CalculateDamage report
            // failure.
            if (!source.CannotEvade && MathUtils.RandomBoolean(evasionRate))
            {
                Messenger.Broadcast("evade", attacker, defender);
                success = false;
                return 0;
            }

            // A defender whose Health is exactly HealthHit, not a subtype, takes 1 per hit and
            // skips every later step, unless the source sets IgnoreHealthHit.
            if (!source.IgnoreHealthHit)
                if (defender.Health != null && defender.Health.GetType() == typeof(HealthHit))
                    return 1;

            var armorValue = defenderAttribute.GetAttributeValue("armor");
            var dmgReceiveMul = defenderAttribute.GetAttributeValue("dmg receive mul");

            AttributeGroup attackerAttribute = null;

            var backstabMul = 1f;
            var healthSteal = 0f;
            var crit2 = 0f;
            // Defaults apply when the attacker is null or lacks the attribute: crit multiplier
            // 1.5, every other multiplier 1, and zero for armor pen, life steal, crit chance and
            // hurt chance.
            var critMul = 1.5f;
            var hurtChance = 0f;

            var defenderCritDmgRecMul = 1f;
            var bossDamageReceiveMul = 1f;
            var defenderMeleeDmgReceiveMul = 1f;
            var defenderRangeDmgReceiveMul = 1f;
            var armorPenRate = 0f;
            var physicalDmgMul = 1f;

            if (attacker != null && attacker.Attribute != null)
            {
                attackerAttribute = attacker.Attribute;
                _attackerTempMods.ApplyTemporaryModifiers(attackerAttribute);

                armorPenRate = attackerAttribute.GetAttributeValue("armor pen");
                healthSteal = attackerAttribute.GetAttributeValue("life steal");
                crit2 = attackerAttribute.GetAttributeValue("crit");
                hurtChance = attackerAttribute.GetAttributeValue("hurt chance");

                if (attackerAttribute.HasAttribute("crit mul"))
                    critMul = attackerAttribute.GetAttributeValue("crit mul");
                if (attackerAttribute.HasAttribute("backstab mul"))
                    backstabMul = attackerAttribute.GetAttributeValue("backstab mul");

                if (attackerAttribute.HasAttribute("physical dmg mul"))
                    physicalDmgMul = attackerAttribute.GetAttributeValue("physical dmg mul");
            }

            if (defenderAttribute.HasAttribute("boss dmg receive mul"))
                bossDamageReceiveMul = defenderAttribute.GetAttributeValue("boss dmg receive mul");

            if (defenderAttribute.HasAttribute("crit dmg receive mul"))
                defenderCritDmgRecMul = defenderAttribute.GetAttributeValue("crit dmg receive mul");

            if (defenderAttribute.HasAttribute("melee dmg receive mul"))
                defenderMeleeDmgReceiveMul = defenderAttribute.GetAttributeValue("melee dmg receive mul");

            if (defenderAttribute.HasAttribute("range dmg receive mul"))
                defenderRangeDmgReceiveMul = defenderAttribute.GetAttributeValue("range dmg receive mul");

            // A zero receive multiplier returns 0 before the floor of 2, so no damage is dealt and
            // "dtd" is not sent.
            if (dmgReceiveMul == 0) return 0;

            // Armor pen scales armor down. The clamp keeps the result between 0 and the original
            // armor, so pen above 1 gives 0 and negative pen cannot raise armor. Example: armor 50
            // and pen 0.2 give 40.
            armorValue = Mathf.Clamp((1f - armorPenRate) * armorValue, 0, armorValue);

            // Damage comes to Value squared over (Value + effectiveness × armor). Example: Value
            // 100, armor 40 and effectiveness 1 give a rate of 100/140 ≈ 0.714, so damage is ≈
            // 71.4. With armor 0 the rate is 1 and Value passes through unchanged.
            var reductionRate = source.Value / (source.Value + _armorEffectiveness * armorValue);

            var damage = source.Value * reductionRate;

            var val = damage;

            val *= UnityEngine.Random.Range(_attackerRandDamageMin, _attackerRandDamageMax);

            if (source.Method == MethodType.MELEE) val *= defenderMeleeDmgReceiveMul;
            if (source.Method == MethodType.RANGE) val *= defenderRangeDmgReceiveMul;

            // The defender's boss multiplier applies only when the attacker's GameObject is tagged
            // "Boss".
            if (attacker != null && attacker.CompareTag("Boss"))
            {
                val *= bossDamageReceiveMul;
            }

            if (attacker != null && attacker.IsBehind(defender)) val *= backstabMul;

            val *= physicalDmgMul;
            val *= dmgReceiveMul;

            crit = MathUtils.RandomBoolean(crit2);

            // Example: 71.4 with crit mul 1.5 and a defender crit receive mul of 0.8 gives about
            // 85.7.
            val = crit ? critMul * val * defenderCritDmgRecMul : val;

            if (crit) Messenger.Broadcast("crit", attacker, defender);

            if (attacker != null)
            {
                // Life steal uses the damage before the health-percentage bonus and the floor of
                // 2. The heal is not applied here; it is sent as an "hchange" message keyed by the
                // attacker's instance ID.
                var healing = val * healthSteal;
                if (healing > 0)
                {
                    Messenger.Broadcast("hchange", attacker.gameObject.GetInstanceID(),
                        healing);
                }
            }

            // Only a defender that is not already hurt rolls; a failed roll sets IsHurt to false.
            if ((!defender.IsHurt && !source.CannotHurt))
            {
                defender.IsHurt = MathUtils.RandomBoolean(hurtChance);
                if (defender.IsHurt)
                    Messenger.Broadcast("hurt", defender.gameObject.GetInstanceID(),
                        source.HitPosition);
            }

            // Adds the bonus from the defender's maximum health, then applies the floor, so every
            // hit that reaches this point deals at least 2.
            val += defender.Health != null ? defender.Health.MaxHealth * source.DamageHealthPercentage : 0;
            if (val < 2) val = 2;

            return val;
        }

        /// <summary>
        /// Unlike the physical path, the HealthHit shortcut runs before defender modifiers are
        /// applied, there is no evasion or crit, and "dmg receive mul" defaults to 1 when absent.
        /// </summary>
        private float CalculateMagicDamage(Actor defender, Actor attacker, DamageSource source)
        {
            if (!source.IgnoreHealthHit)
                if (defender.Health != null && defender.Health.GetType() == typeof(HealthHit))
                    return 1;
            var defenderAttribute = defender.Attribute;
            _defenderTempMods.ApplyTemporaryModifiers(defenderAttribute);

            var dmgReceiveMul = 1f;
            var antiMagicRate = defenderAttribute.GetAttributeValue("antimagic");

            if (defenderAttribute.HasAttribute("dmg receive mul"))
                dmgReceiveMul = defenderAttribute.GetAttributeValue("dmg receive mul");

            if (dmgReceiveMul == 0) return 0;

            AttributeGroup attackerAttribute = null;
            var hurtChance = 0f;
            var bossDamageReceiveMul = 1f;
            // Fixed at 1, so antimagic reduces damage linearly.
            var antiMagicFactor = 1f;
            var magicDmgMul = 1f;
            var healthSteal = 0f;

            if (attacker != null && (bool) attacker.Attribute)
            {
                attackerAttribute = attacker.Attribute;
                _attackerTempMods.ApplyTemporaryModifiers(attackerAttribute);

                hurtChance = attackerAttribute.GetAttributeValue("hurt chance");

                if (attackerAttribute.HasAttribute("magical dmg mul"))
                    magicDmgMul = attackerAttribute.GetAttributeValue("magical dmg mul");

                if (attackerAttribute.HasAttribute("life steal"))
                    healthSteal = attackerAttribute.GetAttributeValue("life steal");
            }

            if (defenderAttribute.HasAttribute("boss dmg receive mul"))
                bossDamageReceiveMul = defenderAttribute.GetAttributeValue("boss dmg receive mul");

            var val = source.Value;

            val *= UnityEngine.Random.Range(_attackerRandDamageMin, _attackerRandDamageMax);
            // Clamped to 0..1, so antimagic 0.3 keeps 70% and any value of 1 or more zeroes this
            // factor; the later floor of 2 still applies.
            val *= Mathf.Clamp01(1f - antiMagicRate * antiMagicFactor);
            val *= magicDmgMul;
            // Applied regardless of the attacker's tag, unlike the physical path.
            val *= bossDamageReceiveMul;
            val *= dmgReceiveMul;

            if (attacker != null)
            {
                var healing = val * healthSteal;
                if (healing > 0)
                {
                    Messenger.Broadcast("hchange", attacker.gameObject.GetInstanceID(),
                        healing);
                }
            }

            if ((!defender.IsHurt && !source.CannotHurt))
            {
                defender.IsHurt = MathUtils.RandomBoolean(hurtChance);
                if (defender.IsHurt)
                    Messenger.Broadcast("hurt", defender.gameObject.GetInstanceID(),
                        source.HitPosition);
            }

            val += defender.Health != null ? defender.Health.MaxHealth * source.DamageHealthPercentage : 0;
            if (val < 2) val = 2;

            return val;
        }

        /// <summary>
        /// A queued modifier is applied only during the next physical or magic calculation and is
        /// removed when that calculation ends.
        /// </summary>
        public void AddAttackerTemporaryModifier(string name, AttributeModifier mod)
        {
            _attackerTempMods.AddTemporaryModifier(name, mod);
        }

        public void AddDefenderTemporaryModifier(string name, AttributeModifier mod)
        {
            _defenderTempMods.AddTemporaryModifier(name, mod);
        }

        private class TemporaryModifier
        {
            private readonly Dictionary<string, AttributeModifier> _tempDict;

            public TemporaryModifier()
            {
                _tempDict = new Dictionary<string, AttributeModifier>();
            }

            /// <summary>
            /// A name that is already queued is ignored, so the first modifier under a name wins
            /// until Clear.
            /// </summary>
            public void AddTemporaryModifier(string name, AttributeModifier mod)
            {
                if (!_tempDict.ContainsKey(name))
                {
                    _tempDict.Add(name, mod);
                }
            }

            public void ApplyTemporaryModifiers(AttributeGroup attribute)
            {
                foreach (var name in _tempDict.Keys)
                {
                    attribute.AddModifier(name, _tempDict[name], this);
                }
            }


            /// <summary>
            /// Removes every modifier this queue added as source, then empties the queue; names
            /// that were queued but never applied are dropped too.
            /// </summary>
            public void Clear(AttributeGroup attribute)
            {
                attribute.RemoveModifiersFromSource(this);
                _tempDict.Clear();
            }
        }
    }
}
