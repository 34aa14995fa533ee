/*
 * Warms the object pool on Awake for each configured prefab entry; a missing array is skipped.
 */
using UnityEngine;

namespace Framework.Util {
    public class WarmingPool : MonoBehaviour {
        [SerializeField]
        private PrePoolData[] _prePoolData;

        private void Awake() {
            if (_prePoolData != null) {
                foreach (var prePool in _prePoolData) {
                    PoolFactory.WarmPool(prePool.Prefab, prePool.Size);
                }
            }
        }
    }
}
