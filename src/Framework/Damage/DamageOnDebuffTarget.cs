/*
 * Before damage, if the defender's status engine reports a debuff, adds the inspector-set modifier
 * to "attack" in the defender's damage calculator.
 */
using Framework.Character;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageOnDebuffTarget : BaseDamageEffect
	{
		[SerializeField] private AttributeModifier _mod;

		private void Awake()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			if (defender.StatusEngine.IsDebuff())
			{
				defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
			}
		}
	}
}
