// Stand-in for Master Audio (DarkTonic.MasterAudio): no sound is played; the volumes and the playlist's current clip
// are kept. The boot scene held one playlist controller: one is made (kept across scenes) when none exists.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
    }

    public class MasterAudio : MonoBehaviour
    {
        public static float MasterVolumeLevel { get; set; } = 1f;

        public static float PlaylistMasterVolume { get; set; } = 1f;

        // Nothing is heard.
        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null,
            float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null,
            bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            return new PlaySoundResult();
        }

        public static void FireCustomEvent(string customEventName, Transform originObject, bool logDupe = true)
        {
        }

        // Switches the first playlist controller to the clip.
        public static bool TriggerPlaylistClip(string clipName)
        {
            var controllers = global::DarkTonic.MasterAudio.PlaylistController.Instances;
            return controllers.Count > 0 && controllers[0].TriggerPlaylistClip(clipName);
        }

        // Lets `MasterAudio.PlaylistController.Instances` (as the game writes it) name the playlist controllers.
        public class PlaylistController : global::DarkTonic.MasterAudio.PlaylistController
        {
        }
    }

    public class PlaylistController : MonoBehaviour
    {
        private static readonly List<PlaylistController> instances = new List<PlaylistController>();

        // The live playlist controllers; when there is none, one is made on a new object kept across scenes.
        public static List<PlaylistController> Instances
        {
            get
            {
                instances.RemoveAll(p => p == null);
                if (instances.Count == 0)
                {
                    var go = new GameObject("PlaylistController");
                    DontDestroyOnLoad(go);
                    var controller = go.AddComponent<PlaylistController>();
                    if (!instances.Contains(controller))
                    {
                        instances.Add(controller);
                    }
                }
                return instances;
            }
            set
            {
                instances.Clear();
                if (value != null) instances.AddRange(value);
            }
        }

        // The clip the playlist is on (null before any is triggered).
        public string CurrentClipName { get; private set; }

        private void Awake()
        {
            if (!instances.Contains(this))
            {
                instances.Add(this);
            }
        }

        private void OnDestroy()
        {
            instances.Remove(this);
        }

        public bool IsSongPlaying(string songName)
        {
            return CurrentClipName != null && CurrentClipName == songName;
        }

        public bool TriggerPlaylistClip(string clipName)
        {
            if (string.IsNullOrEmpty(clipName)) return false;
            CurrentClipName = clipName;
            return true;
        }
    }
}
