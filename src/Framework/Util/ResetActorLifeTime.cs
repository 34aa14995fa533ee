/*
 * Writes the configured lifetime back into the linked lifetime actor whenever this component is
 * disabled; if no actor is linked, nothing happens.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Util {
    public class ResetActorLifeTime : MonoBehaviour {
        #region Fields
        [SerializeField]
        private LifeTimeActor _lifeTimeActor;

        [SerializeField]
        private float _lifeTime;
        #endregion // Fields

        #region Methods

        private void OnDisable() {
            if (_lifeTimeActor != null) {
                _lifeTimeActor.LifeTime = _lifeTime;
            }
        }
        #endregion // Methods
    }
}
