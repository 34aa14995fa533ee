/*
 * Skill task that counts hits on the current enemy target through an AttackCounter and adds the
 * counter on the first hit. Once the count reaches _limit, it spawns a big snowman that captures
 * the target, and the count resets. The task completes in Begin whether or not there is a target.
 */
using UnityEngine;
using TelraNor.Inspector;
using Framework.Character;
using TelraNor.Util;

namespace Framework.Tasks
{
	public class SnowManAttack : SkillTask
	{
		[SerializeField] private GameObject _effect;
		[SerializeField, Range(0, 10)] private int _limit;
		[SerializeField] private GameObject _bigSnowManPrefab;

		public override void Begin()
		{
			base.Begin();
			Actor target = Caster.TargetFinder.CurrentTargetEnemy;
			if (target != null)
			{
				if (_effect != null) PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
				AttackCounter counter = target.GetComponent <AttackCounter>();
				if (counter != null)
				{
					counter.IncreaseCount();
					// For example, with _limit 3 the third hit captures; a new counter starts at 1
					// without this check, so a _limit of 1 first captures on the second hit.
					if (counter.Count >= _limit)
					{
						CreateBigSnowMan(target);
						counter.Reset();
					}
				}
				else
				{
					counter = target.gameObject.AddComponent <AttackCounter>();
					counter.IncreaseCount();
				}
			}
			IsCompleted = true;
		}

		private void CreateBigSnowMan(Actor target)
		{
			CaptureTarget bigSnowMan = PoolFactory.Spawn <CaptureTarget>(_bigSnowManPrefab, target.CachedTransform.position, Quaternion.identity);
			if (bigSnowMan != null)
			{
				bigSnowMan.Capture(target);
				GameManager.AllEnemies.Add(bigSnowMan.gameObject);
			}
		}
	}
}
