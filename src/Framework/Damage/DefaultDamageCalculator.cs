/*
 * Calculator that does nothing: every method is empty, and CalculateDamage always returns false
 * with lastHit and crit false.
 */
using TelraNor.Attributes;
using Framework.Character;

namespace Framework.Damage
{
    public class DefaultDamageCalculator : IDamageCalculator
    {
        /// <summary>
        /// A single shared instance; since its CalculateDamage always fails, DamageDealer runs no
        /// AFTER effects against it.
        /// </summary>
        public static readonly IDamageCalculator NullDamageCalculator = new DefaultDamageCalculator();

        public void AddAttackerTemporaryModifier(string name, AttributeModifier mod)
        {
        }

        public void AddDefenderTemporaryModifier(string name, AttributeModifier mod)
        {
        }

        public bool CalculateDamage(Actor defender, Actor attacker, DamageSource source, out bool lastHit, out bool crit)
        {
            lastHit = false;
            crit = false;

            return false;
        }

        public void Initialize()
        {
        }

        public void SetImmuneDamageType(DamageType type, bool immune)
        {
        }
    }
}
