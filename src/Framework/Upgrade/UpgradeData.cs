/*
 * Declares an empty upgrade container and a serialized pair of a keyword and per-level float
 * values.
 */
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Upgrade {
    public class UpgradeData {
    }

    public class UpgradeKeyValue {
        [SerializeField]
        private Keyword _key;
        [SerializeField]
        private float[] _upgrades;
    }
}
