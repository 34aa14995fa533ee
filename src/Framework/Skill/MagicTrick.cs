/*
 * Passive that, when cast while unlocked, switches the RiskyDiceStatus on the dice status prefab
 * to chain mode and gives it this skill's damage multiplier. Execution then ends straight away.
 */
using UnityEngine;
using Framework.Character;
using Framework.Status;

namespace Framework.Skill
{
    public class MagicTrick : PassiveSkill
    {
        [SerializeField] private GameObject _diceStatusPrefab;

        [SerializeField] [Range(0f, 1f)] private float _damageMul;

        public float DamageMultiplier
        {
            get { return this._damageMul; }
            set { this._damageMul = value; }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            //Edit the dice status prefab to make chain reaction
            if (!this.IsLocked)
            {
                var status = this._diceStatusPrefab.GetComponent<RiskyDiceStatus>();
                // The change is made on the prefab's component, not on a spawned instance, so dice
                // statuses spawned afterwards inherit chaining and the multiplier; nothing here
                // turns chaining back off.
                status.ChainReaction = true;
                status.ChainedDamageMultiplier = this.DamageMultiplier;
            }

            this.IsExecuting = false;
        }
    }
}
