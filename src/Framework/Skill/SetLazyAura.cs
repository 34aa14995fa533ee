/*
 * Finds a boss-tagged collider near this object when it wakes, keeps that boss's StatusShield, and
 * lets SetActiveAura lock or unlock it.
 */
namespace Framework.Skill
{
    using Framework.Character;
    using UnityEngine;

    public class SetLazyAura : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _bossMask;
        private Collider2D[] _bossCol;
        private StatusShield _statusShield;

        public SetLazyAura()
        {
        }

        private void Awake()
        {
            // At most two colliders within 20 units of the spawn position are checked, and only
            // once, so a boss that arrives later is not found.
            this._bossCol = new Collider2D[2];
            Physics2D.OverlapCircleNonAlloc(this.transform.position, 20.0f, this._bossCol, this._bossMask);

            foreach (var boss in this._bossCol)
            {
                if(boss != null && boss.CompareTag("Boss"))
                {
                    this._statusShield = boss.GetComponentInChildren<StatusShield>();
                    break;
                }
            }
        }

        public void SetActiveAura(bool active)
        {
            // When active is true the shield is unlocked; when it is false it is locked. If no
            // boss was found, nothing happens.
            if (this._statusShield != null)
                this._statusShield.IsLocked = !active;
        }
    }
}
