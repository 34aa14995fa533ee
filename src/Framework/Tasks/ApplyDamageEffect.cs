/*
 * Adds the configured damage effect to the damage dealer when the task begins, and completes in
 * that same call.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Damage;

namespace Framework.Tasks
{
	public class ApplyDamageEffect : SkillTask
	{
		[SerializeField]
		private DamageDealer _damageDealer;
		[SerializeField]
		private BaseDamageEffect _damageEffect;		

		public override void Begin()
		{
			base.Begin();

			_damageDealer.AddEffect(_damageEffect);
			IsCompleted = true;
		}
	}
}
