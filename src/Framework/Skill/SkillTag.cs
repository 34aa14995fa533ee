/*
 * Tags a skill carries (BaseSkill.HasTag). ONE_HIT marks a skill that deals its damage in one
 * single hit.
 */
namespace Framework.Skill
{
    public enum SkillTag
    {
        ONE_HIT = 0
    }
}
