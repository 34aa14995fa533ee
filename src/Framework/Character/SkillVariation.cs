/*
 * Holds alternative skills for one slot and keeps exactly one of them registered with a skill
 * engine. Initialize removes the skill at the index last applied, registers the one at
 * _currentVariation with Ignore cleared, then calls UnityAwake on every alternative. SkillId
 * reports the first alternative's Id.
 */
using UnityEngine;
using Framework.Skill;

namespace Framework.Character
{
    public class SkillVariation : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill[] _skills;
        [SerializeField]
        private int _currentVariation;
        /// <summary>
        /// Index last applied to the engine; _currentVariation is the one requested.
        /// </summary>
        private int _variation;

        public int SkillId { get { return _skills[0].Id; } }
        public BaseSkill CurrentSkillVartiation { get { return GetSkillVarialtion(_currentVariation); } }
        public int CurrentVariationId { get { return _currentVariation; } set { this._currentVariation = value; } }

        /// <summary>
        /// Changes _currentVariation as a side effect, so a later ChangeCurrentVariation applies
        /// this index.
        /// </summary>
        public BaseSkill GetSkillVarialtion(int variationId)
        {
            _currentVariation = variationId;
            return _skills[variationId];
        }

        public void Initialize(ISkillEngine skillEngine)
        {
            // With equal indices, the first change removes and re-adds the same skill, leaving it
            // registered and not ignored.
            _variation = _currentVariation;
            ChangeCurrentVariation(skillEngine);

            foreach (var skill in _skills)
            {
                skill.UnityAwake();
            }
        }

        [ContextMenu("Change Current Variation")]
        private void ChangeCurrentVariation(ISkillEngine skillEngine)
        {
            var currentVariationSkill = _skills[_variation];
            currentVariationSkill.Ignore = true;
            currentVariationSkill.Stop();

            skillEngine.RemoveSkill(currentVariationSkill);

            _variation = _currentVariation;
            currentVariationSkill = _skills[_variation];
            currentVariationSkill.Ignore = false;

            skillEngine.AddSkill(currentVariationSkill);
        }
    }
}
