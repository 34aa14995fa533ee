/*
 * Utility AI action that puts the actor into its idle state when chosen, and does nothing while it
 * runs or when it stops.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
    public class Idle : Action {
        public override void Begin(IContext context) {
            var c = context as ActorContext;
            c.Actor.ChangeState<ActorIdleState>();
        }

        public override void Execute(IContext context) {
        }

        public override void Stop(IContext context) {
        }
    }
}
