/*
 * Deals one hit from the damage dealer to the caster's current enemy, if there is one, under the
 * skill's id, and completes within Begin.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Damage;
using Framework.Character;

namespace Framework.Tasks
{
	public class DealDamageTask : SkillTask
	{
		[SerializeField]
		private DamageDealer _damageDealer;

		public override void Begin()
		{
			base.Begin();

			Actor target = Caster.TargetFinder.CurrentTargetEnemy;

			if (target != null)
			{
				_damageDealer.DealDamage(Caster, target, Skill.Id);
			}

			IsCompleted = true;
		}
	}
}
