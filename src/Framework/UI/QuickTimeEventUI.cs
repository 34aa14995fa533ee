/*
 * Follows "qte" broadcasts for its own _id: true starts the linked TaskRunner, while false stops
 * it and fires _onDeactive.
 */
namespace Framework.UI
{
    using TelraNor.EventSystem;
    using TelraNor.TaskManagement;
    using Lean.Touch;
    using UnityEngine;
    using UnityEngine.Events;

    public class QuickTimeEventUI : MonoBehaviour
    {
        [SerializeField]
        private int _id;
        [SerializeField]
        private TaskRunner _taskRunner;
        [SerializeField]
        private UnityEvent _onDeactive;
        
        public QuickTimeEventUI()
        {
        }

        private void OnEnable()
        {
            Messenger.AddListener<int, bool>("qte", this.OnQTE);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int, bool>("qte", this.OnQTE);
        }

        private void OnQTE(int id, bool active)
        {
            // Messages with another id are ignored, so several quick-time UIs can listen on the
            // same channel at once.
            if (this._id != id)
                return;

            if (active)
            {
                this._taskRunner.RunTask();
            }

            else
            {
                // The runner is stopped before _onDeactive fires.
                this._taskRunner.StopTask();
                if (this._onDeactive != null)
                    this._onDeactive.Invoke();
            }
        }
    }
}
