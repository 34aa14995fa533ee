/*
 * Explodes when the status ends: End spawns the optional effect at this object's position, starts
 * the AreaDamageTask and invokes _onExplode.
 */
using UnityEngine;
using Framework.Tasks;
using UnityEngine.Events;

namespace Framework.Status
{
    public class DelayExplode : BaseStatus
    {
        [SerializeField]
        private AreaDamageTask _areaDamage;
        [SerializeField]
        private GameObject _effect = null;
        [SerializeField]
        private UnityEvent _onExplode = null;

        private Character.Actor _actor;

        protected override void Awake()
        {
            base.Awake();
            // The task is initialised once in Awake, so _areaDamage must be assigned in the
            // inspector.
            _areaDamage.UnityAwake();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();            
        }

        protected override void End()
        {
            base.End();

            if(_areaDamage != null)
            {
                if (_effect != null)
                {
                    PoolFactory.Spawn(_effect, CachedTransform.position, Quaternion.identity);
                }

                _areaDamage.Begin();
                // Invoked without a null check, so _onExplode must be assigned.
                _onExplode.Invoke();
            }
        }
    }
}
