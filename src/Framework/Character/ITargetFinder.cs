/*
 * Keeps the enemies and allies an actor sees and its current target. Drawn from its implementers:
 * TargetFinder is the component, DefaultTargetFinder the null object.
 */
using System.Collections.Generic;

namespace Framework.Character
{
    public interface ITargetFinder
    {
        bool HasEnemyInSight { get; }

        bool HasAllyInSight { get; }

        bool IsUpdatingTargetEnemy { get; set; }

        List<Actor> InSightEnemy { get; }

        List<Actor> InSightAllies { get; }

        Actor CurrentTargetEnemy { get; set; }

        int NumberOfEnemyInSight { get; }

        void Initialize(Actor actor);

        void Tick();

        void Reset();

        void ForceUpdateTarget();

        void UpdateTarget();
    }
}
