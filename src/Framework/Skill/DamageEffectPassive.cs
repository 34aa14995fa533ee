/*
 * When cast, attaches one damage effect to every configured damage dealer and ends execution in
 * the same call.
 */
using Framework.Damage;
using UnityEngine;

namespace Framework.Skill
{
    public class DamageEffectPassive : PassiveSkill
    {
        [SerializeField]
        private DamageDealer[] _damageDealers;
        [SerializeField]
        private BaseDamageEffect _damageEffect;

        public BaseDamageEffect DamageEffect { get { return _damageEffect; } }



        protected override void OnCasting()
        {
            base.OnCasting();
            // Runs on every cast, so each cast calls AddEffect again for each dealer.
            for (int i = 0; i < _damageDealers.Length; i++)
            {
                _damageDealers[i].AddEffect(_damageEffect);
            }
            IsExecuting = false;
        }
    }
}
