/*
 * While the totem's minion has a master, this state broadcasts an "hchange" message once per
 * second. The message carries the master's instance ID and _percentageHealth of its max health;
 * for example, 0.05 of 2000 is 100 each second.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class PeachTotemUltimateHealing : State<Actor>
    {
        [SerializeField]
        [Range(0f,1f)]
        float _percentageHealth;
        Minion _minion;
        float _timer;
        /// <summary>
        /// Needs a Minion on the same GameObject, because Execute reads it every frame.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _minion = GetComponent<Minion>();
        }

        public override void Execute()
        {
            base.Execute();
            if (_minion.Master != null)
            {
                _timer += Time.deltaTime;
                if (_timer >= 1f)
                {
                    _timer = 0f;
                    Messenger.Broadcast<int, float>("hchange", _minion.Master.gameObject.GetInstanceID(), _percentageHealth * _minion.Master.Health.MaxHealth);
                }
            }
        }
    }
}
