/*
 * On a successful roll, adds the damage-over-time status prefab to the defender, keyed by the
 * attacker's instance id. It then adds this effect's damage value and health percentage onto that
 * status's own damage source.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageOvertimeEffect : BaseDamageEffect
	{
		[SerializeField] private DamageDealer _damageDealer;

		[SerializeField] private GameObject _dotEffect;

		public override void Apply(Actor attacker, Actor defender)
		{
			if (defender == null || attacker == null || !MathUtils.RandomBoolean(Chance))
			{
				return;
			}
			var damageOvertime =
				defender.StatusEngine.AddStatus(attacker.gameObject, attacker.gameObject.GetInstanceID(), _dotEffect,
					false) as DamageOvertime;
			// The cast gives null when AddStatus returns nothing or another status type, and then
			// no damage is added. The values add to whatever the status already holds rather than
			// replacing it.
			if (damageOvertime != null)
			{
				DamageSource damageSource = _damageDealer.DamageSource;
				damageOvertime.DamageDealer.DamageSource.Value += damageSource.Value;
				damageOvertime.DamageDealer.DamageSource.DamageHealthPercentage += damageSource.DamageHealthPercentage;
			}
		}
	}
}
