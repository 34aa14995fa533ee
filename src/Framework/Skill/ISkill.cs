/*
 * Marks a skill component (BaseSkill and everything derived from it).
 */
namespace Framework.Skill
{
    public interface ISkill
    {
    }
}
