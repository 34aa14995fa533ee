/*
 * Skill that summons one head and _legPrefab.Amount legs at the caster's position, each taking the
 * caster's team and movement bound. The head is added as a linked actor to each leg's TogetherDie,
 * which is then initialized. Summons on team 1 are also added to GameManager.AllEnemies.
 */
using UnityEngine;
using TelraNor.Inspector;
using Framework.Character;

namespace Framework.Skill
{
	public class SpawnHeadLeg : BaseSkill
	{
		[SerializeField] private Summon.MinionPrefab _headPrefab;
		[SerializeField] private Summon.MinionPrefab _legPrefab;

		public override void UnityAwake()
		{
			base.UnityAwake();
			PoolFactory.WarmPool(_headPrefab.Prefab, 5);
			PoolFactory.WarmPool(_legPrefab.Prefab, 5);
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			Actor head = Summoning(_headPrefab);
			for (int i = 0; i < _legPrefab.Amount; i++)
			{
				Actor leg = Summoning(_legPrefab);
				TogetherDie otd = leg.GetComponent <TogetherDie>();
				otd.AddLinkedActor(head);
				otd.Initialize();
			}
			IsExecuting = false;
		}

		private Actor Summoning(Summon.MinionPrefab prefab)
		{
			// Attributes are set from the caster before the team and bound are copied; a prefab
			// without an Actor yields null.
			GameObject summon = PoolFactory.Spawn(prefab.Prefab, Caster.CachedTransform.position, Quaternion.identity);
			Actor actor = summon.GetComponent <Actor>();
			if (actor != null)
			{
				if (prefab.AttributeSetter != null) prefab.AttributeSetter.SetAttributes(actor, Caster);
				actor.TeamId = Caster.TeamId;
				actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
				if (actor.TeamId == 1) GameManager.AllEnemies.Add(summon);
				return actor;
			}
			return null;
		}
	}
}
