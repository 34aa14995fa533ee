/*
 * Copies the bullet's enemy layer into a sibling target mask each time the bullet starts.
 */
using UnityEngine;
using TelraNor.Bullet2D;

namespace Framework {
    /// <summary>
    /// Adapts Bullet2D 's start event to 
    /// ITargetMask.
    /// </summary>
    public class BulletTargetMaskAdapter : MonoBehaviour {

        #region Fields

        [SerializeField]
        private Bullet2D _bullet;

        private ITargetMask _targetMask;

        #endregion // Fields 

        #region Methods 

        private void Awake() {
            _targetMask = GetComponent<ITargetMask>();
            // The listener is removed in OnDestroy, so the bullet holds no callback into this
            // component after it is destroyed.
            _bullet.StartEvent.AddListener(OnStart);
        }

        private void OnDestroy() {
            _bullet.StartEvent.RemoveListener(OnStart);
        }

        private void OnStart() {
            // Runs on every start, so a changed enemy layer is picked up on the next firing.
            _targetMask.TargetMask = _bullet.EnemyLayer;
        }

        #endregion // Methods 


    }
}
