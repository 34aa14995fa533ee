/*
 * Trigger volume that sets Invincible to _invincible on every IHealth that enters it and sets the
 * opposite value when the IHealth leaves or when the component is disabled. Tracked healths are
 * kept in a dictionary keyed by collider instance id and reapplied every frame.
 */
namespace Framework.Skill
{
    using Framework.Character;
    using TelraNor.Inspector;
    using TelraNor.Util;
    using System.Collections.Generic;
    using UnityEngine;

    public class InvincibleShield3D : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _layerMask;
        [SerializeField]
        private bool _usingTag;
        [SerializeField, Tag]
        private string _tag;
        [SerializeField]
        private bool _invincible = true;
        private Collider _col;
        /// <summary>
        /// Collider instance id to health, for the colliders currently counted as inside.
        /// </summary>
        private Dictionary<int, IHealth> _healthDict;

        public InvincibleShield3D()
        {
        }

        private void Awake()
        {
            this._healthDict = new Dictionary<int, IHealth>();
            this._col = this.GetComponent<Collider>();
        }

        /// <summary>
        /// Disabling the shield releases everything it holds, setting each health to the opposite
        /// of _invincible.
        /// </summary>
        private void OnDisable()
        {
            foreach (var health in this._healthDict.Values)
            {
                health.Invincible = !_invincible;
            }

            this._healthDict.Clear();
        }

        /// <summary>
        /// The value is written again every frame, which overrides other code that changes
        /// Invincible on a tracked health while it stays inside.
        /// </summary>
        private void Update()
        {
            foreach (var health in this._healthDict.Values)
            {
                health.Invincible = _invincible;
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            // A collider is accepted only if its pivot already lies inside this collider's bounds
            // when it enters; one that enters edge-first is not picked up unless it enters again.
            if (!this._layerMask.Contains(collider.gameObject) ||
                this._healthDict.ContainsKey(collider.GetInstanceID()) ||
                (this._usingTag && !collider.CompareTag(this._tag)) ||
                !this._col.bounds.Contains(collider.transform.position))
                return;

            IHealth health = collider.GetComponent<IHealth>();

            if (health != null)
            {
                health.Invincible = _invincible;
                // Colliders without an IHealth are never added, so their later exit is ignored.
                this._healthDict.Add(collider.GetInstanceID(), health);
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            if (!this._healthDict.ContainsKey(collider.GetInstanceID()))
                return;

            IHealth health = collider.GetComponent<IHealth>();

            if (health != null)
            {
                // On exit the health is set to the opposite of _invincible, not restored to the
                // value it had before entering.
                health.Invincible = !_invincible;
                this._healthDict.Remove(collider.GetInstanceID());
            }
        }
    }
}
