/*
 * Waits until an enemy in sight stands inside _collider, then completes and broadcasts trm with
 * the caster and its Minion's Master, once for the first such enemy found.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Tasks
{
	public class MineIdleTask : SkillTask
	{
		[SerializeField]
		private Collider2D _collider;

		public override void Run()
		{
			base.Run();
			for (int i = 0; i < base.Caster.TargetFinder.InSightEnemy.Count; i++)
			{
				Actor actor = base.Caster.TargetFinder.InSightEnemy[i];
				if (actor != null && _collider.OverlapPoint(actor.CachedTransform.position))
				{
					base.IsCompleted = true;
					Messenger.Broadcast("trm", base.Caster, base.Caster.GetComponent<Minion>().Master);
					break;
				}
			}
		}
	}
}
