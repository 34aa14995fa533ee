/*
 * Keeps one scene-wide manager that turns TalentData assets into running talent instances. Awake
 * builds a two-level lookup: the outer key is the index into _talentGroups and the inner key is
 * TalentData.Id. AddTalent resolves a talent through that lookup and spawns the prefab for the
 * requested level under this transform. It gives the talent its team's actors, calls Begin and
 * stores it. Update then calls Run on every stored talent each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Util;
using Framework.Character;

namespace Framework.Talent
{
	public class TalentManager : SingletonMonoBehaviour<TalentManager>
	{
		[SerializeField]
		private List<BaseTalent> _talents;
		[SerializeField]
		private List<Actor> _actors;
		[SerializeField]
		private TalentGroup[] _talentGroups;

		/// <summary>
		/// Outer key is the group's array index, not TalentData.SetId; inner key is TalentData.Id.
		/// </summary>
		private Dictionary<int, Dictionary<int, TalentData>> _talentDict;

		[System.Serializable]
		private class TalentGroup
		{
			public TalentData[] Talents;
		}

		protected override void Awake()
		{
			base.Awake();
			Initialize();
		}

		public void Initialize()
		{
			_talentDict = new Dictionary<int, Dictionary<int, TalentData>>();

			for (int i = 0; i < _talentGroups.Length; i++)
			{
				_talentDict.Add(i, new Dictionary<int, TalentData>());

				foreach (TalentData talentData in _talentGroups[i].Talents)
				{
					// Two talents with the same Id in one group make Dictionary.Add throw.
					_talentDict[i].Add(talentData.Id, talentData);
				}
			}
		}

		public void AddActor(Actor actor)
		{
			if (_actors == null)
			{
				_actors = new List<Actor>(3);
			}

			if (!_actors.Contains(actor))
			{
				_actors.Add(actor);
			}		
		}

		/// <summary>
		/// Overloads without a team id use team 0.
		/// </summary>
		public void AddTalent(int setId, int talentId, int level = 0)
		{
			AddTalent(0, setId, talentId, level);
		}

		public void AddTalent(int teamId, TalentData talentData, int level = 0)
		{
			AddTalent(teamId, talentData.SetId, talentData.Id, level);
		}

		public void AddTalent(TalentData talentData, int level = 0)
		{
			AddTalent(0, talentData.SetId, talentData.Id, level);
		}

		public void AddTalent(int teamId, int setId, int talentId, int level = 0)
		{
			// setId is looked up as the group index built in Initialize.
			if (!_talentDict.ContainsKey(setId) || !_talentDict[setId].ContainsKey(talentId))
			{
				Debug.LogError("Talent id out of range");
				return;
			}

			TalentData data =  _talentDict[setId][talentId];

			GameObject prefab = data.GetPrefab(level);
			// A level with no prefab is skipped without logging.
			if (prefab != null)
			{
				BaseTalent talent = PoolFactory.Spawn<BaseTalent>(prefab, transform, Vector3.zero, Quaternion.identity);
				// Players is set before Begin because talents read it in Begin.
				talent.Players = GlobalTargetFinder.Instance.GetTeamActors(teamId);
				talent.Begin();

				_talents.Add(talent);
			}
		}

		private void Update()
		{
			foreach(BaseTalent talent in _talents)
			{
				talent.Run();
			}
		}
	}
}
