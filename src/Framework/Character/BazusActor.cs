/*
 * Actor for the boss that holds the state flags shared by BazusMechanic, BazusSummon,
 * IsBazusVulnerable and BazusVulnerableState. Initialize clears those flags and the mechanic's
 * counters together.
 */
namespace Framework.Character
{
    using Framework.AI;
    using UnityEngine;

    public class BazusActor : Actor
    {
        [SerializeField]
        private BazusMechanic _mechanic;

        [HideInInspector]
        public bool IsInSkill4;

        [HideInInspector]
        public bool WaitForCastingSkill2;

        [HideInInspector]
        public bool Vulnerable;
        [SerializeField]
        private Transform _root;

        /// <summary>
        /// Position-based code that reads CachedTransform uses _root, not this component's own
        /// transform.
        /// </summary>
        public override Transform CachedTransform
        {
            get
            {
                return this._root;
            }
        }

        /// <summary>
        /// The flags and the mechanic counters are cleared together, so a reused actor starts with
        /// a fresh rotation.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.IsInSkill4 = false;
            this.WaitForCastingSkill2 = false;
            this.Vulnerable = false;
            this._mechanic.ResetSkillCount();
        }

        /// <summary>
        /// Reports true for any circle, so every circle-based query counts this actor as inside.
        /// </summary>
        public override bool InsideCircle(Vector2 center, float radius)
        {
            return true;
        }
    }
}
