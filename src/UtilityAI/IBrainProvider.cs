/*
 * Gives the AI the brain of the object it decides for.
 */
namespace UtilityAI
{
    public interface IBrainProvider
    {
        Brain Brain { get; }
    }
}
