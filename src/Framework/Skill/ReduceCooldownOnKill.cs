/*
 * While enabled, listens for the "killby" message. When the caster kills an actor that carries the
 * required status, or any actor if no status is set, every listed skill still on cooldown has its
 * cooldown sped up by _reduction through FasterCooldown. Skills that are not cooling down are left
 * unchanged, and nothing happens while this skill is locked.
 */
using Framework.Character;
using Framework.Status;
using Framework.Util;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using System;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
    public class ReduceCooldownOnKill : BaseSkill
    {
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        ClassTypeReference _requiredStatus;

        [SerializeField]
        [Range(0, 10)]
        float _reduction;
        public float CooldownReduction
        {
            get { return _reduction; }
            set { _reduction = value; }
        }

        [SerializeField]
        BaseSkill[] _skills;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }

        void OnKill(Actor defender, Actor attacker, int skillId)
        {
            // Only kills made by this skill's own caster count; a null victim is ignored.
            if (IsLocked || attacker != Caster || defender == null)
            {
                return;
            }

            // A null status type means every kill by the caster qualifies.
            if(_requiredStatus != null)
            {
                if(!defender.StatusEngine.HasStatus(_requiredStatus))
                {
                    return;
                }
            }

            foreach (var skill in _skills)
            {
                if (skill.IsCooldowning)
                {
                    skill.FasterCooldown(_reduction);
                }
            }

        }
    }
}
