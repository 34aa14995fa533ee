/*
 * Adds temporary modifiers to the defender's damage calculator from two lists, one for the
 * attacker side and one for the defender side. This happens for at most _maxUse hits. A use
 * counter limits it, and Reset clears the counter so the effect can fire again.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
	public class LimitUseTempAttribute : BaseDamageEffect
	{
		[SerializeField] private ModifierData[] _attackerTemp;

		[SerializeField] private ModifierData[] _defenderTemp;

		private int _count;

		[SerializeField] private int _maxUse = 1;

		public ModifierData[] AttackerTemp
		{
			get { return _attackerTemp; }
			set { _attackerTemp = value; }
		}

		public ModifierData[] DefenderTemp
		{
			get { return _defenderTemp; }
			set { _defenderTemp = value; }
		}

		private void Awake()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public void Reset()
		{
			_count = 0;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
			// With _maxUse at 1, the first hit applies both lists and later hits do nothing until
			// Reset. A value of 0 or less never applies.
			if (_count >= _maxUse)
			{
				return;
			}
			// A use is counted even when both lists are null.
			_count++;
			if (_attackerTemp != null)
			{
				foreach (ModifierData modifierData in _attackerTemp)
				{
					defender.DamageCalculator.AddAttackerTemporaryModifier(modifierData.AttributeName,
						modifierData.Modifier);
				}
			}
			if (_defenderTemp != null)
			{
				foreach (ModifierData modifierData2 in _defenderTemp)
				{
					defender.DamageCalculator.AddDefenderTemporaryModifier(modifierData2.AttributeName,
						modifierData2.Modifier);
				}
			}
		}
	}
}
