/*
 * Before a hit, copies the source dealer's current damage value into the damage-over-time
 * component. The status then uses whatever that dealer holds at that moment.
 */
using Framework.Character;
using Framework.Status;
using UnityEngine;

namespace Framework.Damage
{
	public class SetDamageOvertimeValue : BaseDamageEffect
	{
		[SerializeField] private DamageOvertime _damageOvertime;

		[SerializeField] private DamageDealer _sourceDamageDealer;

		private void Awake()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			// If either reference is unset, nothing is copied.
			if (_sourceDamageDealer != null && _damageOvertime != null)
			{
				_damageOvertime.Damage = _sourceDamageDealer.DamageSource.Value;
			}
		}
	}
}
