/*
 * Turns a damage source into the damage an actor takes: immunities per damage type and the
 * temporary attribute modifiers that apply to the next calculation only. DamageCalculator is the
 * component; DefaultDamageCalculator the null object for actors without one.
 */
using Framework.Character;
using TelraNor.Attributes;

namespace Framework.Damage
{
    public interface IDamageCalculator
    {
        void Initialize();

        void SetImmuneDamageType(DamageType type, bool immune);

        bool CalculateDamage(Actor defender, Actor attacker, DamageSource source, out bool lastHit, out bool crit);

        void AddAttackerTemporaryModifier(string name, AttributeModifier mod);

        void AddDefenderTemporaryModifier(string name, AttributeModifier mod);
    }
}
