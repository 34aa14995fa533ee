/*
 * Base component for per-skill level upgrades: SetLevel stores a skill slot's level and then
 * passes it to the subclass's OnSetUpgrade, with the Actor looked up in Awake.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Attributes
{
    public abstract class BaseLevelUpgrader : MonoBehaviour
    {
        protected Actor Actor { get; private set; }

        /// <summary>
        /// Six fixed slots, so skillId must be 0 to 5 or the store throws.
        /// </summary>
        private int[] _levelSkills = new int[6];

        protected virtual void Awake()
        {
            Actor = GetComponent<Actor>();
        }

        public virtual void SetLevel(int skillId, int level)
        {
            _levelSkills[skillId] = level;

            OnSetUpgrade(skillId, level);
        }

        public virtual float ConvertPercentageToAttributeValue(float percentage)
        {
            // Turns a multiplier into an offset: 1.25 gives 0.25 and 0.8 gives -0.2.
            return percentage - 1f;
        }

        public abstract void OnSetUpgrade(int skillId, int level);
    }
}
