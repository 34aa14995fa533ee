/*
 * On Awake, sets the sibling movement engine's bound from the object's starting position. The y
 * limits are always fixed, and the x limits come from the three evenly spaced horizontal slots
 * that contain the starting x.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Util {
    public class SetBoundByPosition : MonoBehaviour {
        #region Methods
        private void Awake() {
            var movementEngine = GetComponent<BaseMovementEngine>();
            if (movementEngine != null) {
                var pos = transform.position;
                var width = 9.2f;
                var xMin = -5.5f;
                var xMax = 5.5f;
                var yMin = -2.8f;
                var yMax = 1.4f;
                var slot = 3;

                movementEngine.MovementBound.YLow = yMin;
                movementEngine.MovementBound.YHigh = yMax;

                // The slot ranges are -5.5 to 5.5, 3.7 to 14.7 and 12.9 to 23.9. They overlap, and
                // the loop does not stop early, so x = 4 ends in the second slot. An x outside
                // every slot leaves the x limits unchanged.
                for (int i = 0; i < slot; ++i) {
                    var xlow = xMin + width * i;
                    var xhigh = xMax + width * i;

                    if (xlow <= pos.x && pos.x <= xhigh) {
                        movementEngine.MovementBound.XLow = xlow;
                        movementEngine.MovementBound.XHigh = xhigh;
                    }
                }
            }
        }
        #endregion // Methods
    }
}
