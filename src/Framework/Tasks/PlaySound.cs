/*
 * Fires a MasterAudio custom event once when the task begins, then completes. The event is placed
 * at _originTransform, or at this object's own transform when none is set.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using DarkTonic.MasterAudio;

namespace Framework.Tasks
{
    public class PlaySound : Task
    {
        [SerializeField] private Transform _originTransform;
        [SerializeField] private string _customEventName = "CustomSound";

        public override void Begin()
        {
            base.Begin();
            DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(_customEventName, _originTransform != null ? _originTransform : transform, true);
            IsCompleted = true;
        }
    }
}
