/*
 * After all Updates each frame, teleports the actor to its minion's master position; nothing moves
 * while there is no master.
 */
using UnityEngine;
using Framework.Character;

namespace Framework {
    public class SyncPositionMaster : MonoBehaviour {
        [SerializeField]
        private Actor _actor;

        [SerializeField]
        private Minion _minion;
        private void LateUpdate() {
            if (_minion.Master != null) {
                _actor.MovementEngine.Teleport(_minion.Master.CachedTransform.position);
            }
        }
    }
}
