/*
 * Asset pairing a skill Id with prefabs indexed by variation number; GetSkillPrefab indexes the
 * array directly, so an out-of-range variationId throws.
 */
using UnityEngine;

namespace Framework.Character
{
    [CreateAssetMenu(fileName = "SkillEnhancementData", menuName = "Actor/Skill Enhancement Data")]
    public class SkillEnhancementData : ScriptableObject
    {
        [SerializeField]
        private int _skillId;

        [SerializeField]
        private GameObject[] _skillPrefabs;

        public int SkillId { get { return _skillId; } }

        public GameObject GetSkillPrefab(int variationId)
        {
            return _skillPrefabs[variationId];
        }
    }
}
