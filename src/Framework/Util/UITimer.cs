/*
 * Countdown label: enabling the object resets the timer to the duration, each frame shows the
 * remaining seconds rounded up, and the object goes back to the pool once time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Util {
    public class UITimer : MonoBehaviour {
        #region Fields
        [SerializeField]
        private Text _text;
        
        [SerializeField]
        [Range(0, 100)]
        private float _duration;

        [SerializeField]
        [Range(0, 10)]
        private float _step;

        private float _timer;
        #endregion // Fields

        #region Methods
        private void OnEnable() {
            _timer = _duration;
            // Rounding up shows 3 when 2.6 seconds are left, so the final second displays 1 rather
            // than 0.
            _text.text = Constants.NumberString1Digit[Mathf.CeilToInt(_timer)];
        }

        private void Update() {
            _timer -= Time.deltaTime;
            _text.text = Constants.NumberString1Digit[Mathf.CeilToInt(_timer)];
            if (_timer <= 0) {
                PoolFactory.Despawn(this.gameObject);
            }
        }
        #endregion // Methods
    }

}
