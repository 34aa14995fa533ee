/*
 * On a successful roll, sets the dealer's damage to a percentage of the attacker's attack. It then
 * has the dealer deal damage with defender and attacker in the reverse of Apply's order.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class ReflectDamageToSelf : BaseDamageEffect
	{
		[SerializeField] private float _damagePercentage;

		[SerializeField] private DamageDealer _damageDealer;

		public override void Apply(Actor attacker, Actor defender)
		{
			if (MathUtils.RandomBoolean(Chance))
			{
				_damageDealer.DamageSource.Value = attacker.Attribute.GetAttributeValue("attack")*_damagePercentage;
				_damageDealer.DealDamage(defender, attacker, 999);
			}
		}
	}
}
