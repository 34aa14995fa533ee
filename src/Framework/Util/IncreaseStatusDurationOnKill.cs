/*
 * Extends a sibling status's duration each time the status's own source is reported as the killer
 * while the status is running.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
using Framework.Status;

namespace Framework.Util {
    public class IncreaseStatusDurationOnKill : MonoBehaviour {

        #region Fields
        [SerializeField]
        [Range(0, 10)]
        private float _amount;

        private BaseStatus _status;
        #endregion // Fields

        #region Methods
        private void Awake() {
            _status = GetComponent<BaseStatus>();
            // Listens for the global kill message carrying target, attacker and skill id; the same
            // key and signature are used to unsubscribe in OnDestroy.
            Messenger.AddListener<Actor, Actor, int>("killby", OnKillBy);
        }

        private void OnDestroy() {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKillBy);
        }

        private void OnKillBy(Actor target, Actor attacker, int skillId) {
            if (_status == null || attacker == null || !_status.IsRunning) {
                return;
            }

            // Kills by any other actor are ignored. With an amount of 2, each qualifying kill adds
            // 2.
            if (attacker.gameObject != _status.SourceGameObject) {
                return;
            }

            _status.IncreaseDuration(_amount);
        }

        #endregion // Methods
    }
}
