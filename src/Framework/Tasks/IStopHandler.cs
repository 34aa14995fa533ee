/*
 * A task that must clean up when the skill running it is stopped (MultiTaskSkill calls OnStop on
 * every one below it before stopping its task runner).
 */
namespace Framework.Tasks
{
    public interface IStopHandler
    {
        void OnStop();
    }
}
