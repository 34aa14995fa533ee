/*
 * Asset that pairs a set id and a talent id with one prefab per level. GetPrefab returns the
 * prefab for a zero-based level, or null when the array is missing or the level is out of range.
 */
using UnityEngine;
using TelraNor.Util;

namespace Framework.Talent
{
	[CreateAssetMenu(fileName = "TalentData", menuName = "Talent")]
	public class TalentData : ScriptableObject
	{
		[SerializeField]
		private int _setId;
		[SerializeField]
		private int _id;
		[SerializeField]
		private GameObject[] _talentLevels;

		public int SetId { get { return _setId; } }
		public int Id { get { return _id; } }

		public GameObject GetPrefab(int level)
		{
			if (_talentLevels != null && level >= 0 && level < _talentLevels.Length)
				return _talentLevels[level];
			else
				return null;
		}

	}
}
