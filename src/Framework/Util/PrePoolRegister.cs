/*
 * On Awake, warms the object pool once for every configured prefab entry, using that entry's size.
 */
using UnityEngine;

namespace Framework.Util {
    public class PrePoolRegister : MonoBehaviour {

        #region Fields 

        [SerializeField]
        private PrePoolData[] _prePoolData;

        #endregion // Fields 

        #region Methods 

        private void Awake() {
            // A missing array is skipped, and an empty one warms nothing.
            if (_prePoolData != null) {
                foreach (var prePool in _prePoolData) {
                    PoolFactory.WarmPool(prePool.Prefab, prePool.Size);
                }
            }
        }
        #endregion // Methods 

    }
}
