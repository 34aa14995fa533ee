/*
 * Before a hit, gives the defender's damage calculator a flat temporary bonus to "attack" that is
 * a fraction of the attacker's attack; for example, attack 80 at 0.25 gives +20.
 */
using Framework.Character;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Damage
{
	public class BuffDamageByHealth : BaseDamageEffect
	{
		[SerializeField] [Range(0f, 1f)] private float _healthPercentToDamage;

		private AttributeModifier _mod;

		private void Start()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
			// A single modifier is reused and its value overwritten on each hit, so Start must run
			// before Apply.
			_mod = new AttributeModifier(0f, AttributeModType.Flat);
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			_mod.Value = attacker.Attribute.GetAttributeValue("attack")*_healthPercentToDamage;
			defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
		}
	}
}
