/*
 * A do-nothing skill engine that can stand wherever an ISkillEngine is required. It reports no
 * skills, no current skill and a locked, idle state. Each query returns false, null, 0 or an empty
 * collection, and each command does nothing.
 */
using System.Collections.Generic;
using Framework.Skill;
using TelraNor.StateMachine;

namespace Framework.Character 
{
    public class DefaultSkillEngine : ISkillEngine
    {
        /// <summary>
        /// A shared instance. The constructor is public, so separate instances can also be made.
        /// </summary>
        public static readonly ISkillEngine NullSkillEngine = new DefaultSkillEngine();
        /// <summary>
        /// Static and shared by every instance. ActiveSkills returns this same list object, so
        /// anything a caller adds to it is seen by every holder.
        /// </summary>
        public static List<BaseSkill> EmptySkillList = new List<BaseSkill>();
        /// <summary>
        /// A zero-length array returned as AllSkills.
        /// </summary>
        public static BaseSkill[] EmptySkillArray = new BaseSkill[0];

        public DefaultSkillEngine()
        {
            
        }

        public BaseSkill CurrentSkill => null;

        /// <summary>
        /// Always reports locked. Assignments are discarded.
        /// </summary>
        public bool IsLocked { get => true; set { } }

        public bool HasWaitingSkills => false;

        public List<BaseSkill> ActiveSkills => EmptySkillList;

        public IEnumerable<BaseSkill> AllSkills => EmptySkillArray;

        public bool HasAvailableActiveSkill => false;

        public bool IsBusy => false;

        public void UnityStart() { }

        public void UnityEnable() { }

        public void UnityDisable() { }

        public void UnityDestroy() { }

        /// <summary>
        /// The cast, add and remove methods return false, meaning nothing happened.
        /// </summary>
        public bool CastRandomAvailableSkill()
        {
            return false;
        }

        public bool AddSkill(BaseSkill skill)
        {
            return false;
        }

        public bool RemoveSkill(BaseSkill skill)
        {
            return false;
        }

        public bool CastSkillById(int id)
        {
            return false;
        }

        public void ForceCastSkillById(int id)
        {

        }

        /// <summary>
        /// Every id gets a cooldown of 0, and GetSkillById gives null for any id.
        /// </summary>
        public float GetDefaultCooldown(int id)
        {
            return 0;
        }

        public BaseSkill GetSkillById(int id)
        {
            return null;
        }

        public bool HasSkillId(int id)
        {
            return false;
        }

        /// <summary>
        /// The machine argument is ignored, so no per-actor state is ever kept.
        /// </summary>
        public void Initialize(MachineBehaviour machine) { }

        public void InterrupAllSkills()
        {

        }

        public void InteruptCurrentSkill()
        {

        }

        public void ResetAllSkills()
        {

        }

        public void SetLockSkill(int id, bool isLocked)
        {

        }

        public void SetSilence(bool silence)
        {

        }

        public void SwapActiveSkillById(int oldSkillId, int newSkillId)
        {

        }

        public void Tick() { }

        public void UpdateAvailableSkillList() { }

        public void SetSkillVariation(int skillId, int variationId)
        {
            // do nothing
        }
    }
}
