/*
 * Fires _onHit each time the linked AreaDamageTask reports that it dealt damage, once per target
 * it damages.
 */
namespace Framework.Util
{
    using Framework.Tasks;
    using UnityEngine;
    using UnityEngine.Events;

    public class RunOnHitTarget : MonoBehaviour
    {
        [SerializeField]
        private AreaDamageTask _areaDamage;
        [SerializeField]
        private UnityEvent _onHit;

        public RunOnHitTarget()
        {
        }

        private void Awake()
        {
            // Subscribed once in Awake; this requires _areaDamage to be assigned.
            this._areaDamage.OnDealDamage += this.OnDealDamage;
        }

        /// <summary>
        /// The damaged target is not used; only the fact that a hit happened is passed on.
        /// </summary>
        private void OnDealDamage(Framework.Character.Actor target)
        {
            this._onHit.Invoke();
        }
    }
}
