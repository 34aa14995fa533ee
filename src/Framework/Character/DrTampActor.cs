/*
 * Dr Tamp's actor holds the phase flags that DrTampMechanic reads. It clears them on Initialize
 * and passes counter resets on to the mechanic asset.
 */
using UnityEngine;
using TelraNor.Util;
using Framework.AI;

namespace Framework.Character
{
    public class DrTampActor : Actor
    {
        [SerializeField]
        DrTampMechanic _mechanic;

        public bool IsInSkill2;
        public bool AfterSkill3;
        public bool Vulnerable;

        [SerializeField]
        Transform _root;

        public override Transform CachedTransform => _root;

        public override void Initialize()
        {
            base.Initialize();
            IsInSkill2 = false;
            AfterSkill3 = false;
            Vulnerable = false;
            ResetMechanic();
        }

        /// <summary>
        /// Ignores center and radius and reports true for any circle.
        /// </summary>
        public override bool InsideCircle(Vector2 center, float radius)
        {
            return true;
        }

        /// <summary>
        /// Ends the skill-2 phase and marks the boss vulnerable, which stops DrTampMechanic.Decide
        /// from casting.
        /// </summary>
        public void ResetIsInSkill2()
        {
            IsInSkill2 = false;
            Vulnerable = true;
        }

        public void ResetMechanic()
        {
            _mechanic.ResetSkillCount();
        }
    }
}
