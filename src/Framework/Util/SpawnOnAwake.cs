/*
 * On Awake, instantiates the prefab once at a fixed world position with no rotation and no parent.
 * Nothing is spawned if no prefab is set.
 */
using UnityEngine;

namespace Framework.Util {
    public class SpawnOnAwake : MonoBehaviour {
        #region Fields
        [SerializeField]
        private GameObject _prefab;
        
        [SerializeField]
        private Vector3 _position;
        #endregion // Fields

        #region Methods
        private void Awake() {
            if (_prefab != null) {
                Instantiate(_prefab, _position, Quaternion.identity);
            }
        }
        #endregion // Methods
    }
}
