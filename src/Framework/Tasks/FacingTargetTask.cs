/*
 * Turns the caster toward its current enemy. With _once, it faces the enemy once in Begin and
 * completes. Otherwise it re-faces the enemy every Run and never marks itself complete.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Character;

namespace Framework.Tasks
{
	public class FacingTargetTask : SkillTask
	{
		[SerializeField]
		private bool _once;

		public override void Begin()
		{
			base.Begin();

			if (_once)
			{
				Actor target = Caster.TargetFinder.CurrentTargetEnemy;
				if (target != null)
				{
					Caster.MovementEngine.LookAt(target.CachedTransform.position);
				}

				IsCompleted = true;
			}
		}

		public override void Run()
		{
			base.Run();
			if (!_once)
			{
				Actor target = Caster.TargetFinder.CurrentTargetEnemy;
				if (target != null)
				{
					Caster.MovementEngine.LookAt(target.CachedTransform.position);
				}	
			}
		}
	}
}
