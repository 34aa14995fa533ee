// Stand-in for the Spine runtime (spine-csharp, namespace Spine): a blank skeleton. Its data holds whatever
// animation, skin or bone is asked for (made on first request; animations last SkeletonData.PlaceholderDuration
// seconds) and the keyed events that the host's table StandIn.SpineEvents gives its animations, which an
// AnimationState raises while they play. Public lower-case fields (TrackEntry.animation, Animation.name,
// Event.data, ...) are the ones the game's scripts read.
using System.Collections;
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>Host API: the keyed events of the skeletons, as their data files would hold them.</summary>
    public static class SpineEvents
    {
        /// <summary>
        /// Animation name -> the names of the events keyed in it, in time order (every skeleton's animation of that
        /// name carries them). Playing, the animation raises them spread evenly over one pass, before Complete.
        /// </summary>
        public static readonly Dictionary<string, string[]> ByAnimation = new Dictionary<string, string[]>();

        internal static string[] Of(string animationName)
        {
            string[] names;
            return animationName != null && ByAnimation.TryGetValue(animationName, out names) && names != null ? names : new string[0];
        }

        internal static bool Carried(string eventName)
        {
            foreach (string[] names in ByAnimation.Values)
            {
                if (names != null && System.Array.IndexOf(names, eventName) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace Spine
{
    /// <summary>A list the runtime exposes; enumerable.</summary>
    public class ExposedList<T> : IEnumerable<T>
    {
        internal readonly List<T> items = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Animation
    {
        public string name;
        internal float duration;

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>Seconds one pass lasts.</summary>
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class EventData
    {
        public string name;

        internal EventData(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>A keyed event fired by an animation.</summary>
    public class Event
    {
        public EventData data;

        internal Event(EventData data)
        {
            this.data = data;
        }

        public EventData Data
        {
            get { return data; }
        }

        public override string ToString()
        {
            return data != null ? data.name : "";
        }
    }

    public class Skin
    {
        internal readonly string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>A bone; in the blank skeleton every bone hangs from the root at its own x/y.</summary>
    public class Bone
    {
        internal readonly string name;
        internal readonly Skeleton skeleton;
        internal float x, y;               // local position (skeleton space)
        internal float worldX, worldY;     // set by Skeleton.UpdateWorldTransform

        internal Bone(string name, Skeleton skeleton)
        {
            this.name = name;
            this.skeleton = skeleton;
        }

        internal void UpdateWorld()
        {
            worldX = skeleton.flipX ? -x : x;
            worldY = skeleton.flipY ? -y : y;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// The setup data of a skeleton. Blank: FindAnimation and FindSkin make what is asked for (an animation of
    /// PlaceholderDuration seconds, an empty skin) and keep it; FindEvent finds the events that StandIn.SpineEvents
    /// keys in some animation (one EventData per name, the one raised events carry).
    /// </summary>
    public class SkeletonData
    {
        /// <summary>Seconds each made-up animation lasts.</summary>
        internal const float PlaceholderDuration = 1f;

        public ExposedList<Animation> animations = new ExposedList<Animation>();
        internal readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        private readonly Dictionary<string, EventData> events = new Dictionary<string, EventData>();
        internal readonly string name;

        internal SkeletonData(string name)
        {
            this.name = name;
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                return null;
            }
            foreach (Animation a in animations.items)
            {
                if (a.name == animationName)
                {
                    return a;
                }
            }
            var made = new Animation(animationName, PlaceholderDuration);
            animations.items.Add(made);
            return made;
        }

        /// <summary>The event of that name, or null when no animation carries it.</summary>
        public EventData FindEvent(string eventDataName)
        {
            return eventDataName != null && StandIn.SpineEvents.Carried(eventDataName) ? EventOf(eventDataName) : null;
        }

        internal EventData EventOf(string eventDataName)
        {
            EventData made;
            if (!events.TryGetValue(eventDataName, out made))
            {
                made = new EventData(eventDataName);
                events[eventDataName] = made;
            }
            return made;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null)
            {
                return null;
            }
            Skin skin;
            if (!skins.TryGetValue(skinName, out skin))
            {
                skin = new Skin(skinName);
                skins[skinName] = skin;
            }
            return skin;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Skeleton
    {
        internal readonly SkeletonData data;
        internal readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        internal Skin skin;
        public bool flipX, flipY;
        public float a = 1f;              // alpha of the whole skeleton

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public bool FlipX
        {
            get { return flipX; }
            set { flipX = value; }
        }

        public bool FlipY
        {
            get { return flipY; }
            set { flipY = value; }
        }

        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
        }

        /// <summary>The bone of that name (the blank skeleton makes it at the origin on first request).</summary>
        public Bone FindBone(string boneName)
        {
            if (boneName == null)
            {
                return null;
            }
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName, this);
                bones[boneName] = bone;
                bone.UpdateWorld();
            }
            return bone;
        }

        public void UpdateWorldTransform()
        {
            foreach (Bone bone in bones.Values)
            {
                bone.UpdateWorld();
            }
        }

        /// <summary>Bones back to the setup pose (the origin) and slots to theirs (the blank skeleton has none).</summary>
        public void SetToSetupPose()
        {
            foreach (Bone bone in bones.Values)
            {
                bone.x = 0f;
                bone.y = 0f;
            }
            SetSlotsToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    /// <summary>An animation playing on a track of an AnimationState.</summary>
    public class TrackEntry
    {
        public Animation animation;
        internal int trackIndex;
        internal bool loop;
        internal float timeScale = 1f;
        internal float trackTime;
        internal bool completedOnce;       // a non-looping entry has reached its end

        public Animation Animation
        {
            get { return animation; }
        }

        /// <summary>Speed of this entry, multiplied by the state's TimeScale.</summary>
        public float TimeScale
        {
            get { return timeScale; }
            set { timeScale = value; }
        }

        /// <summary>True once at least one full pass has played.</summary>
        public bool IsComplete
        {
            get { return trackTime + AnimationState.Slack >= animation.duration; }
        }

        public override string ToString()
        {
            return animation != null ? animation.name : "<none>";
        }
    }

    /// <summary>
    /// Plays animations on tracks. SetAnimation replaces a track's entry (End for the old one, Start for the new);
    /// Update advances the entries, raises the animation's keyed events as their times pass and Complete at the
    /// end of each pass (a non-looping entry once, then holds its last pose and stays current until replaced or
    /// cleared).
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        /// <summary>Slack so that summed frame steps (e.g. 50 x 0.02) reach an end on the frame they should.</summary>
        internal const float Slack = 1e-5f;

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly Queue<Pending> queue = new Queue<Pending>();
        private bool draining;
        private float timeScale = 1f;

        internal AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>Multiplies the speed of every track.</summary>
        public float TimeScale
        {
            get { return timeScale; }
            set { timeScale = value; }
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the named animation on the track from its start, replacing what played there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new System.ArgumentException("Animation not found: " + animationName, "animationName");
            }
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry old = tracks[trackIndex];
            var entry = new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
            tracks[trackIndex] = entry;
            if (old != null)
            {
                Raise(Kind.End, old);
            }
            Raise(Kind.Start, entry);
            Drain();
            return entry;
        }

        /// <summary>Empties every track (End for each entry).</summary>
        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry old = tracks[i];
                tracks[i] = null;
                if (old != null)
                {
                    Raise(Kind.End, old);
                }
            }
            Drain();
        }

        /// <summary>Advances every track by delta seconds (times TimeScale and the entry's TimeScale).</summary>
        internal void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float last = entry.trackTime;
                entry.trackTime += delta * entry.timeScale;
                float duration = entry.animation.duration;
                if (entry.loop)
                {
                    // Complete once per update at most, when a pass boundary is crossed (every update for a 0-length
                    // one), after the events of the pass it ends
                    if (duration <= 0f)
                    {
                        if (entry.trackTime > last)
                        {
                            RaiseEvents(entry, 0f, last);
                            Raise(Kind.Complete, entry);
                        }
                        continue;
                    }
                    double firstPass = System.Math.Floor((last + Slack) / duration);
                    double lastPass = System.Math.Floor((entry.trackTime + Slack) / duration);
                    for (double pass = firstPass; pass <= lastPass; pass++)
                    {
                        RaiseEvents(entry, (float)(pass * duration), last);
                        if (pass == firstPass && pass < lastPass)
                        {
                            Raise(Kind.Complete, entry);
                        }
                    }
                }
                else if (!entry.completedOnce)
                {
                    RaiseEvents(entry, 0f, last);
                    if (entry.trackTime + Slack >= duration)
                    {
                        entry.completedOnce = true;
                        Raise(Kind.Complete, entry);
                    }
                }
            }
            Drain();
        }

        private enum Kind { Start, End, Complete, Event }

        private struct Pending
        {
            public Kind kind;
            public TrackEntry entry;
            public Event e;
        }

        private void Raise(Kind kind, TrackEntry entry, Event e = null)
        {
            queue.Enqueue(new Pending { kind = kind, entry = entry, e = e });
        }

        /// <summary>
        /// Queues the entry's keyed events of the pass starting at passStart whose times lie after last and up to the
        /// entry's time: the i-th of n at passStart + duration * (i + 1) / (n + 1) (all at once for a 0-length pass).
        /// </summary>
        private void RaiseEvents(TrackEntry entry, float passStart, float last)
        {
            string[] names = StandIn.SpineEvents.Of(entry.animation.name);
            float duration = entry.animation.duration;
            for (int i = 0; i < names.Length; i++)
            {
                float at = passStart + duration * (i + 1) / (names.Length + 1);
                if (duration <= 0f || (at > last + Slack && at <= entry.trackTime + Slack))
                {
                    Raise(Kind.Event, entry, new Event(data.EventOf(names[i])));
                }
            }
        }

        /// <summary>
        /// Calls the handlers of the queued events in order. A handler that sets or clears animations queues more
        /// events, which this same drain delivers after the current ones.
        /// </summary>
        private void Drain()
        {
            if (draining)
            {
                return;
            }
            draining = true;
            try
            {
                while (queue.Count > 0)
                {
                    Pending p = queue.Dequeue();
                    if (p.kind == Kind.Event)
                    {
                        if (Event != null)
                        {
                            Event(p.entry, p.e);
                        }
                        continue;
                    }
                    TrackEntryDelegate handler = p.kind == Kind.Start ? Start : p.kind == Kind.End ? End : Complete;
                    if (handler != null)
                    {
                        handler(p.entry);
                    }
                }
            }
            finally
            {
                draining = false;
            }
        }
    }
}
