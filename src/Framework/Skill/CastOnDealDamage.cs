/*
 * Casts the attached skill through the caster's skill engine whenever a "damresult" message
 * reports that caster as the attacker.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnDealDamage : MonoBehaviour
    {
        private BaseSkill _skill;

        private void Awake()
        {
            _skill = GetComponent<BaseSkill>();
        }


        private void OnEnable()
        {
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        private void OnDealDamage(Actor attacker, Actor defender, float damage, int sourceSkillId)
        {
            // Nothing is cast while the engine or this skill is locked. The defender, the damage
            // and the source id are not checked.
            if (attacker != _skill.Caster || _skill.Caster.SkillEngine.IsLocked || _skill.IsLocked) return;
            _skill.Caster.SkillEngine.CastSkillById(_skill.Id);
        }
    }
}
