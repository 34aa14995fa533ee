/*
 * Keeps animation-speed attributes in step with the movement and attack speed attributes of the
 * same attribute group. Awake subscribes only to the speeds it is set to sync. Each change writes
 * a derived scale into the scale_speed or scale_atk base value.
 */
using UnityEngine;
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;

namespace Framework.Util {
    public class SyncAnimationSpeedAttribute : MonoBehaviour {
        #region Fields
        private AttributeGroup _attributeGroup;

        [SerializeField]
        private float _movementSpeedScale = 1f;

        [SerializeField]
        private bool _syncAttackSpeed = true;

        [SerializeField]
        private bool _syncMovementSpeed = true;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _attributeGroup = GetComponent<AttributeGroup>();

            if (_syncMovementSpeed) {
                _attributeGroup.AddListener("speed", OnUpdateSpeed);
            }

            if (_syncAttackSpeed) {
                _attributeGroup.AddListener("attack speed", OnUpdateAttackSpeed);
            }
        }

        /// <summary>
        /// The incoming speed picks the formula, and add_speed is read from the group at the moment
        /// of the change.
        /// </summary>
        private void OnUpdateSpeed(float value) {
            float animScale = CalculateMovementAnimSpeed(value, _attributeGroup.GetAttributeValue("add_speed"));
            _attributeGroup.SetBaseValue("scale_speed", animScale, true);
        }

        private void OnUpdateAttackSpeed(float value) {
            float animScale = CalculateAttackAnimSpeed(value);
            _attributeGroup.SetBaseValue("scale_atk", animScale, true);
        }

        /// <summary>
        /// With speed 3, add_speed 0.2 and a scale of 1, this returns 1.2; any speed above 3.5
        /// takes the second branch.
        /// </summary>
        private float CalculateMovementAnimSpeed(float speed, float addSpeed) {
            if (speed <= 3.5f) {
                return 1 + addSpeed * _movementSpeedScale;
            } else {
                return 1 + (525 - addSpeed) * _movementSpeedScale;
            }
        }

        /// <summary>
        /// Attack speed is treated as a percentage, so 50 gives 1.5 and 0 gives 1.
        /// </summary>
        private float CalculateAttackAnimSpeed(float atkSpeed) {
            return 1 + atkSpeed / 100;
        }
        #endregion // Methods
    }
}
