/*
 * The Shiva boss actor, which carries the vulnerability flag read by the AI decisions and resets
 * its skill-sequence counters.
 */
using Framework.AI;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
    public class ShivaActor : Actor
    {
        [SerializeField]
        private ShivaMechanic _mechanic;
        public bool Vulnerable;
        [SerializeField]
        private Transform _root;

        /// <summary>
        /// Returns the assigned root transform instead of the default, so position-based code uses
        /// the root.
        /// </summary>
        public override Transform CachedTransform
        {
            get
            {
                return _root;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Vulnerable = false;
            ResetMechanic();
        }

        public void ResetMechanic()
        {
            _mechanic.ResetSkillCount();
        }

        /// <summary>
        /// Every point test reports inside, whatever the center and radius.
        /// </summary>
        public override bool InsideCircle(Vector2 center, float radius)
        {
            return true;
        }
    }
}
