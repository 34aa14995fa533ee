/*
 * Utility AI action that switches the actor into its skill-casting state on begin, then asks the
 * skill engine to cast the configured skill on every execution tick.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
    public class PerformSkill : Action {
        #region Fields

        /// <summary>
        /// Skill id handed to the skill engine on each tick; set in the inspector.
        /// </summary>
        [SerializeField]
        private int _id;

        #endregion // Fields

        public override void Begin(IContext context) {
            var c = context as ActorContext;
            c.Actor.ChangeState<ActorCastSkillState>();
        }

        public override void Execute(IContext context) {
            var c = context as ActorContext;
            c.Actor.SkillEngine.CastSkillById(_id);
        }

        public override void Stop(IContext context) {
        }
    }
}
