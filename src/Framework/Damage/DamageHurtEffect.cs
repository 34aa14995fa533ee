/*
 * On a successful Chance roll, adds a flat modifier of 1 to "hurt chance" in the defender's damage
 * calculator. The effect is marked to apply before damage.
 */
using Framework.Character;
using TelraNor.Attributes;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageHurtEffect : BaseDamageEffect
	{
		private AttributeModifier _mod;

		private void Awake()
		{
			_mod = new AttributeModifier(1f, AttributeModType.Flat);
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			if (MathUtils.RandomBoolean(Chance))
			{
				defender.DamageCalculator.AddAttackerTemporaryModifier("hurt chance", _mod);
			}
		}
	}
}
