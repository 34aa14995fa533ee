/*
 * Holds an actor's skills and decides which one runs: casting by id, the list of active
 * (castable) skills, cooldowns, locks and interruption. Drawn from its implementers:
 * DynamicSkillEngine is the component, DefaultSkillEngine the null object.
 */
using System.Collections.Generic;
using Framework.Skill;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public interface ISkillEngine
    {
        BaseSkill CurrentSkill { get; }

        bool IsLocked { get; set; }

        bool HasWaitingSkills { get; }

        List<BaseSkill> ActiveSkills { get; }

        IEnumerable<BaseSkill> AllSkills { get; }

        bool HasAvailableActiveSkill { get; }

        bool IsBusy { get; }

        void Initialize(MachineBehaviour machine);

        void UnityStart();

        void UnityEnable();

        void UnityDisable();

        void UnityDestroy();

        void Tick();

        bool AddSkill(BaseSkill skill);

        bool RemoveSkill(BaseSkill skill);

        void SetSkillVariation(int skillId, int variationId);

        float GetDefaultCooldown(int id);

        void UpdateAvailableSkillList();

        void SwapActiveSkillById(int oldSkillId, int newSkillId);

        bool CastSkillById(int id);

        void ForceCastSkillById(int id);

        bool CastRandomAvailableSkill();

        void SetLockSkill(int id, bool isLocked);

        void SetSilence(bool silence);

        BaseSkill GetSkillById(int id);

        bool HasSkillId(int id);

        void InteruptCurrentSkill();

        void InterrupAllSkills();

        void ResetAllSkills();
    }
}
