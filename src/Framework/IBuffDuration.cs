/*
 * Marks a buff, as a skill or as a skill task, whose effect lasts for a duration.
 */
namespace Framework
{
    public interface IBuffDuration
    {
    }
}
