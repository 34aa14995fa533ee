/*
 * Utility AI action that, on every execution tick, tells the actor's movement engine to move
 * toward the world origin.
 */
using UnityEngine;
using UtilityAI;

namespace Framework.UAI {
    public class MoveToSafePosition : Action {
        public override void Begin(IContext context) {
        }

        public override void Execute(IContext context) {
            var c = context as ActorContext;
            c.Actor.MovementEngine.MoveTo(Vector3.zero);
        }

        public override void Stop(IContext context) {
        }
    }
}
