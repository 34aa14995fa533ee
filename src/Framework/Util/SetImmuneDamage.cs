/*
 * On Awake, marks each listed damage type as immune on the sibling damage calculator.
 */
using UnityEngine;
using Framework.Damage;

namespace Framework.Util {
    /// <summary>
    /// RequireComponent makes Unity add a damage calculator, so the lookup in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(DamageCalculator))]
    public class SetImmuneDamage : MonoBehaviour {

        #region Fields
        [SerializeField]
        private DamageType[] _damageTypes;
        #endregion // Fields

        #region Methods
        private void Awake() {
            var calculator = GetComponent<DamageCalculator>();
            for (int i = 0; i < _damageTypes.Length; ++i) {
                calculator.SetImmuneDamageType(_damageTypes[i], true);
            }
        }
        #endregion // Methods
    }
}
