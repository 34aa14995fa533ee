/*
 * A passive skill that applies a status once its caster has gone a set time without a "dtd"
 * message naming it as defender. OnExecuting advances a timer each frame and OnDamageToHealth sets
 * it back to zero. OnRemoveStatus re-arms the timer after the granted status instance is removed.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Status;
using Framework.Damage;
namespace Framework.Skill
{
    public class BuffOnNotReceiveDamage : PassiveSkill
    {
        [SerializeField]
        private GameObject _statusPrefab;
        [SerializeField]
        [Range(0, 20)]
        private float _duration;
        private float _timer;
        private bool _active;
        private BaseStatus _status;
        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
            Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
            Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (!_active)
            {
                _timer += Time.deltaTime;
                // With a duration of 5, damage at 3 s sets the timer to 0, so five more seconds
                // without damage are needed. If AddStatus returns null, the timer stays at or past
                // the duration and the add is tried again next frame.
                if (_timer >= _duration)
                {
                    _status = Caster.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _statusPrefab);
                    if(_status != null)
                    {
                        _timer = 0;
                        // While active the timer stops until an "rst" message reports this exact
                        // status instance.
                        _active = true;
                    }
                }
            }
        }

        private void OnDamageToHealth(Actor attacker, Actor defender, float finalDamage, DamageSource damageSource)
        {
            if (defender == null || defender != Caster) return;
            _timer = 0;
        }

        private void OnRemoveStatus(GameObject target, BaseStatus status)
        {
            if (target == null || target.gameObject != Caster.gameObject || status != _status) return;
            _active = false;
            _status = null;
        }
    }
}
