/*
 * Runs a brain for one object. Each Process asks the provider for its context, lets the brain pick
 * the best action, and when the pick changes stops the previous action and begins the new one;
 * the chosen action then executes. Without a brain of its own it uses the provider's brain.
 */
namespace UtilityAI
{
    public class AI
    {
        private readonly Brain _brain;
        private Action _current;

        public AI(Brain brain)
        {
            _brain = brain;
        }

        public void Process(IContextProvider provider)
        {
            if (provider == null)
            {
                return;
            }
            Brain brain = _brain;
            if (brain == null)
            {
                IBrainProvider brainProvider = provider as IBrainProvider;
                brain = brainProvider != null ? brainProvider.Brain : null;
            }
            if (brain == null)
            {
                return;
            }

            IContext context = provider.GetContext();
            Action next = brain.Select(context);
            if (next != _current)
            {
                if (_current != null)
                {
                    _current.Stop(context);
                }
                _current = next;
                if (_current != null)
                {
                    _current.Begin(context);
                }
            }
            if (_current != null)
            {
                _current.Execute(context);
            }
        }
    }
}
