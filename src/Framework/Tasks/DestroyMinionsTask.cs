/*
 * Kills every minion listed by the ISummonSkill component on _summonSkillGO by setting its current
 * health to zero, then completes within Begin. The component is looked up once in UnityAwake.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;

using Framework.Damage;
using Framework.Character;
using Framework.Skill;

namespace Framework.Tasks
{
	public class DestroyMinionsTask : Task
	{
		[SerializeField]
		private GameObject _summonSkillGO;
		private ISummonSkill _summonSkill;



		public override void UnityAwake()
		{
			base.UnityAwake();
			_summonSkill = _summonSkillGO.GetComponent<ISummonSkill>();
		}

		public override void Begin()
		{
			base.Begin();

			for (int i = _summonSkill.Minions.Count - 1; i >= 0; i--)
			{
				Actor minion = _summonSkill.Minions[i];
				if (minion != null)
				{
					// Entries that are null are skipped.
					minion.Health.CurrentHealth = 0;
				}
			}

			IsCompleted = true;
		}
	}
}
