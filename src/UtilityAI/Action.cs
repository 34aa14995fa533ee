/*
 * What the AI does once an option wins: Begin when it becomes the chosen action, Execute on every
 * AI step while it stays chosen, Stop when another action takes its place.
 */
using UnityEngine;

namespace UtilityAI
{
    public abstract class Action : ScriptableObject
    {
        public virtual void Begin(IContext context)
        {
        }

        public virtual void Execute(IContext context)
        {
        }

        public virtual void Stop(IContext context)
        {
        }
    }
}
