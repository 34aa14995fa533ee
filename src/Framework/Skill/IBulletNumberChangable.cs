/*
 * A ranged attack whose number of bullets per shot can be changed (by passives).
 */
namespace Framework.Skill
{
    public interface IBulletNumberChangable
    {
        int BulletNumber { get; set; }
    }
}
