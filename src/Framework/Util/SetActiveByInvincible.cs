/*
 * Shows the assigned object only while the health found on this object or on a parent is
 * invincible, checking the flag every frame.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Util {
    public class SetActiveByInvincible : MonoBehaviour {
        #region Fields
        [SerializeField]
        private GameObject _gameObject;

        private IHealth _health;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _health = GetComponentInParent<IHealth>();
        }

        private void Update() {
            _gameObject.SetActive(_health.Invincible);
        }
        #endregion // Methods
    }
}
