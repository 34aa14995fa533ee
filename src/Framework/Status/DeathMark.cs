/*
 * Marks the parent Actor for its source. While enabled it listens for health-zero and kill
 * messages. It stops itself when the source's object reaches zero health. When the source kills
 * the marked Actor, it spawns _deathEffect and invokes _onActivateMark. While running it tells the
 * Actor's death state to skip its death animation, and restores that on end.
 */
using UnityEngine;
using UnityEngine.Events;
using TelraNor.EventSystem;

namespace Framework.Status
{
    public class DeathMark : BaseStatus
    {
        [SerializeField]
        private GameObject _deathEffect;
        [SerializeField]
        private UnityEvent _onActivateMark = null;

        private Character.Actor _actor;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed in OnEnable and removed in OnDisable, so disabled instances receive no
            // messages.
            Messenger.AddListener<int>("hzero", this.OnDie);            
            Messenger.AddListener<Character.Actor, Character.Actor, int>("killby", this.OnKilledBy);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<int>("hzero", this.OnDie);
            Messenger.RemoveListener<Character.Actor, Character.Actor, int>("killby", this.OnKilledBy);
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null && _actor.HasState<Character.ActorDeathState>())
            {
                _actor.GetState<Character.ActorDeathState>().IgnoreDeathAnimation = true;
            }
        }

        protected override void End()
        {
            base.End();

            if(_actor != null && _actor.HasState<Character.ActorDeathState>())
            {
                _actor.GetState<Character.ActorDeathState>().IgnoreDeathAnimation = false;
            }
        }

        private void OnDie(int id)
        {
            // If SourceGameObject is null the status stops on any health-zero message; otherwise
            // only the source's own instance id stops it.
            if(this.SourceGameObject != null && this.SourceGameObject.GetInstanceID() != id)
            {
                return;
            }

            this.Stop();
        }

        private void OnKilledBy(Character.Actor defender, Character.Actor attacker, int skillId)
        {
            // All three must hold: the source's object is the killer and the marked Actor is the
            // one killed.
            if(attacker != null && attacker.gameObject == this.SourceGameObject && defender == _actor)
            {
                if(_deathEffect != null)
                {
                    PoolFactory.Spawn(_deathEffect, _actor.CenterPosition, Quaternion.identity);
                }
                _onActivateMark.Invoke();
            }
        }
    }
}
