/*
 * Makes a bullet's damage grow with distance. It measures from the Bullet2D's starting position to
 * the defender and adds a percent modifier of distance times the per-meter rate. The modifier goes
 * on the attacker's damage calculator.
 */
using Framework.Character;
using TelraNor.Attributes;
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageOverDistanceEffect : BaseDamageEffect
	{
		[SerializeField] private float _buffPercentagePerMeter;

		private AttributeModifier _mod;

		private void Awake()
		{
			_mod = new AttributeModifier(_buffPercentagePerMeter, AttributeModType.PercentAdd);
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			Bullet2D component = GetComponent<Bullet2D>();
			if (component != null)
			{
				float num = Vector3.Distance(defender.CachedTransform.position, component.StartingPosition);
				// For example, 6 units at 0.05 per meter gives 0.3. An object without a Bullet2D
				// adds nothing.
				_mod.Value = num*_buffPercentagePerMeter;
				attacker.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
			}
		}
	}
}
