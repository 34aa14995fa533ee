/*
 * Adds a status to the skill's caster each time a "hit" message reports that caster hitting with
 * this skill's id while the skill executes.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Status;

namespace Framework.Skill
{
    public class BuffOnHit : MonoBehaviour
    {
        [SerializeField]
        private GameObject _status;
        private BaseSkill _skill;
        private void Awake()
        {
            _skill = GetComponent<BaseSkill>();
            // The listener is added in Awake and removed in OnDestroy, so hits are handled even
            // while the component is disabled.
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        private void OnHit(Actor attacker, int id, int skillId)
        {
            if (!_skill.IsExecuting || attacker == null ||
                attacker != _skill.Caster || skillId != _skill.Id) return;
            // The status is keyed by this object's instance id.
            _skill.Caster.StatusEngine.AddStatus(_skill.Caster.gameObject,
                                                gameObject.GetInstanceID(), _status);
        }

    }

}
