/*
 * What a utility AI decides about: handed to every scorer and action (ActorContext carries the
 * controlled actor).
 */
namespace UtilityAI
{
    public interface IContext
    {
    }
}
