/*
 * Counts the caster's casts of one skill from "recast" messages. On every countAttack-th cast it
 * swaps that skill out of the active slot for the attached skill. ReswapSkill reverses the swap
 * for outside callers.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
namespace Framework.Skill
{
    public class CastOnCountingAttack : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _countedSkill;
        [SerializeField]
        private int countAttack;

        private int count;
        private ISkillEngine _skillEngine;
        private BaseSkill _skill;

        private void Awake()
        {
            _skillEngine = GetComponentInParent<ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
        }

        void OnEnable()
        {
            Messenger.AddListener<int, BaseSkill>("recast", OnCastSkill);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<int, BaseSkill>("recast", OnCastSkill);
        }

        private void OnCastSkill(int id, BaseSkill baseSkill)
        {
            if (id != _skill.Caster.gameObject.GetInstanceID() || _skill.IsLocked || baseSkill != _countedSkill) return;
            // Casts made while this skill is locked are not counted.
            count++;

            // The check uses equality, so a countAttack of zero or less never triggers. With 3,
            // the third counted cast swaps and the count starts over.
            if(count == countAttack)
            {
                _skillEngine.SwapActiveSkillById(baseSkill.Id, _skill.Id);
                count = 0;
            }
        }

        public void ReswapSkill()
        {
            _skillEngine.SwapActiveSkillById(_skill.Id, _countedSkill.Id);
        }
    }
}
