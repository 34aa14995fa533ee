/*
 * Casts the attached skill through the skill engine whenever any listed skill raises its casting
 * event. It does not cast while this skill is executing or while the skill or the caster's engine
 * is locked.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnUsingSkill : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill[] _skills;

        private BaseSkill _skill;
        private ISkillEngine _skillEngine;
        private void Awake()
        {
            _skillEngine = GetComponentInParent<ISkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
            _skill.LockOtherSkill = false;
            foreach (BaseSkill s in _skills)
            {
                // Null entries are skipped, but the array itself must be assigned.
                if(s != null)
                {
                    s.OnCastingEvent.AddListener(OnUsingSkill);
                }
            }
        }

        private void OnUsingSkill()
        {
            if(!_skill.IsLocked && !_skill.Caster.SkillEngine.IsLocked && !_skill.IsExecuting)
            {
                _skillEngine.CastSkillById(_skill.Id);
            }
        }
    }
}
