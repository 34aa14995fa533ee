/*
 * Each time the object is enabled, assigns a randomly chosen sprite from the list to the renderer.
 */
using UnityEngine;

namespace Framework.Util {
    public class RandomSpriteOnEnable : MonoBehaviour {
        #region Fields
        [SerializeField]
        private SpriteRenderer _renderer;

        [SerializeField]
        private Sprite[] _sprites;
        #endregion // Fields

        #region Methods
        private void OnEnable() {
            if (_renderer != null) {
                // Integer Random.Range excludes its maximum, so with 3 sprites the index is 0, 1
                // or 2.
                _renderer.sprite = _sprites[Random.Range(0, _sprites.Length)];
            }
        }
        #endregion // Methods
    }
}
