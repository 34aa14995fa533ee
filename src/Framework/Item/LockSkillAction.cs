/*
 * Item action that, once applied, sets the lock flag on one of the actor's skills from Update
 * every frame, so the lock is set again continuously.
 */
using UnityEngine;
using Framework.Skill;
using Framework.Character;

namespace Framework.Item
{
    public class LockSkillAction : BaseItemAction
    {
        [SerializeField]
        private int _skillId;

        private Actor _actor;

        public override void Apply(Actor actor)
        {
            _actor = actor;
        }

        private void Update()
        {
            if(_actor != null)
                _actor.SkillEngine.SetLockSkill(_skillId, true);
        }
    }
}
