/*
 * Each time the bullet starts, sets the skill task's caster to the bullet's owner, so the caster
 * follows whoever currently owns the bullet.
 */
using UnityEngine;
using TelraNor.Bullet2D;
using Framework.Tasks;

namespace Framework.Util {
    public class SkillTaskBulletAdapter : MonoBehaviour {
        #region Fields
        [SerializeField]
        private Bullet2D _bullet;

        [SerializeField]
        private SkillTask _task;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _bullet.StartEvent.AddListener(OnStartBullet);
        }
        
        private void OnStartBullet() {
            _task.Caster = _bullet.Owner;
        }
        #endregion // Methods
    }
}
