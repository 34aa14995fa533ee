/*
 * Picks the target a TargetFinder locks on among the enemies in sight (the locked, a random or a
 * focused single target).
 */
using System.Collections.Generic;

namespace Framework.Character
{
    public interface ITargetQuery
    {
        void Initialize(Actor actor);

        Actor GetTarget(List<Actor> targets);

        void Tick();

        void ForceUpdateTarget();
    }
}
