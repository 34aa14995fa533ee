/*
 * Scorer that returns 0 while the configured skill is cooling down and 1 once it is ready.
 */
using UtilityAI;
using UnityEngine;

namespace Framework.UAI {
    public class IsSkillCooldowning : ContextualScorer {

        [SerializeField]
        private int _id;

        protected override float RawScore(IContext context) {
            var c = context as ActorContext;
            return c.Actor.SkillEngine.GetSkillById(_id).IsCooldowning ? 0 : 1;
        }

    }

}
