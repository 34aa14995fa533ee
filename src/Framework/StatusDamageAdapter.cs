/*
 * When enabled, gives the damage dealer the attribute group of the object that applied the status,
 * so damage is based on the source's attributes.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Status;
using Framework.Attributes;

namespace Framework {
    public class StatusDamageAdapter : MonoBehaviour {

        #region Fields

        [SerializeField]
        private BaseStatus _status;

        [SerializeField]
        private DamageDealer _damageDealer;

        #endregion // Fields

        #region Methods

        private void OnEnable() {
            // If there is no source, or the source has no attribute group, the dealer keeps the
            // attribute it already had.
            if (_status.SourceGameObject != null) {
                var sourceAtt = _status.SourceGameObject.GetComponent<AttributeGroup>();
                if (sourceAtt != null) {
                    _damageDealer.BaseDamageAttribute = sourceAtt;
                }
            }
        }
        #endregion // Methods
    }

}
