/*
 * Gives the AI the context of the object it decides for.
 */
namespace UtilityAI
{
    public interface IContextProvider
    {
        IContext GetContext();
    }
}
