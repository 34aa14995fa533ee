/*
 * Summons one head and _legPrefab.Amount legs and wires them into a rebirth group. The head's
 * TogetherDie links every leg, and its RebirthMaster receives the caster's attributes and each
 * leg's RebirthMinion. The TogetherDie is initialized once, after all legs are linked.
 */
using UnityEngine;
using TelraNor.Inspector;
using Framework.Character;
using Framework.Skill;

namespace Framework.Skill
{
	public class SpawnHeadLegRebirth : BaseSkill
	{
		[SerializeField] private Summon.MinionPrefab _headPrefab;
		[SerializeField] private Summon.MinionPrefab _legPrefab;

		public override void UnityAwake()
		{
			base.UnityAwake();
			PoolFactory.WarmPool(_headPrefab.Prefab, 1);
			PoolFactory.WarmPool(_legPrefab.Prefab, 5);
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			Actor head = Summoning(_headPrefab);
			TogetherDie otd = head.GetComponent <TogetherDie>();
			RebirthMaster rm = head.GetComponent <RebirthMaster>();
			// The caster's attribute group is the one RebirthMaster copies into the reborn actor,
			// with its hp split among the surviving legs.
			rm.AttributeGroup = Caster.Attribute;
			for (int i = 0; i < _legPrefab.Amount; i++)
			{
				Actor leg = Summoning(_legPrefab);
				RebirthMinion rs = leg.GetComponent <RebirthMinion>();
				otd.AddLinkedActor(leg);
				rs.RebirthMaster = rm;
				rs.Minion = leg;
				rm.AddMinion(rs);
			}
			otd.Initialize();
			IsExecuting = false;
		}

		private Actor Summoning(Summon.MinionPrefab prefab)
		{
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
