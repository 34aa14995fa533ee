/*
 * On a hit, sends a fraction of the minion's master's maximum health on the "hchange" message,
 * tagged with the master's instance id.
 */
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class HealMasterEffect : BaseDamageEffect
	{
		[SerializeField] private Minion _minion;

		[SerializeField] [Range(0f, 1f)] private float _percentage;

		public override void Apply(Actor attacker, Actor defender)
		{
			if (!MathUtils.RandomBoolean(Chance) || _minion == null || _minion.Master == null)
			{
				return;
			}
			float num = _minion.Master.Health.MaxHealth*_percentage;
			// A zero percentage or zero maximum health sends no message.
			if (num > 0f)
			{
				Messenger.Broadcast<int, float>("hchange", _minion.Master.gameObject.GetInstanceID(), num);
			}
		}
	}
}
