/*
 * Runs IEnumerator<float> coroutines on the engine's scaled clock, from the Update of a hidden
 * object that is created when first needed and kept across scene loads. RunCoroutine runs the
 * coroutine at once up to its first yield. The value a coroutine yields is the local time at
 * which it wants to go on: Timing.WaitForSeconds(x) gives the current local time plus x, and a
 * value not above the current local time (yield return 0f) means the next frame. Coroutines can
 * carry a tag, by which they are paused, resumed and looked up; a paused coroutine keeps its wake
 * time and goes on as soon as it is resumed and due. A coroutine ends when it finishes, when it
 * is killed, or when it throws (the exception is logged).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Coroutine
{
    public class Timing : MonoBehaviour
    {
        private class Routine
        {
            public int Id;
            public IEnumerator<float> Enumerator;
            public string Tag;
            public float WakeTime;
            public bool Paused;
            public bool Done;
        }

        private static Timing _instance;
        private static int _lastId;

        private readonly List<Routine> _routines = new List<Routine>();
        // Kept in double so that the frame steps add up exactly enough for waits to end on time.
        private double _localTime;

        private static Timing Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject host = new GameObject("Timing");
                    DontDestroyOnLoad(host);
                    _instance = host.AddComponent<Timing>();
                }

                return _instance;
            }
        }

        #region Public Method
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, null);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            if (coroutine == null)
            {
                return default(CoroutineHandle);
            }

            Timing timing = Instance;
            Routine routine = new Routine();
            routine.Id = ++_lastId;
            routine.Enumerator = coroutine;
            routine.Tag = tag;
            timing._routines.Add(routine);
            timing.Step(routine);
            return new CoroutineHandle(routine.Id);
        }

        public static float WaitForSeconds(float waitTime)
        {
            return (float) (Instance._localTime + waitTime);
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            if (_instance == null || handle.Id == 0)
            {
                return;
            }

            for (int i = 0; i < _instance._routines.Count; i++)
            {
                if (_instance._routines[i].Id == handle.Id)
                {
                    _instance._routines[i].Done = true;
                }
            }
        }

        public static void PauseCoroutines(string tag)
        {
            SetPaused(tag, true);
        }

        public static void ResumeCoroutines(string tag)
        {
            SetPaused(tag, false);
        }

        public static bool TagExist(string tag)
        {
            if (_instance == null || tag == null)
            {
                return false;
            }

            for (int i = 0; i < _instance._routines.Count; i++)
            {
                Routine routine = _instance._routines[i];
                if (!routine.Done && routine.Tag == tag)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Running
        private void Update()
        {
            _localTime += Time.deltaTime;

            // Coroutines started during this pass already ran their first step.
            int count = _routines.Count;
            for (int i = 0; i < count && i < _routines.Count; i++)
            {
                Routine routine = _routines[i];
                // A wake time reached within a rounding error counts as reached.
                if (routine.Done || routine.Paused || _localTime + 0.0001 < routine.WakeTime)
                {
                    continue;
                }

                Step(routine);
            }

            _routines.RemoveAll(r => r.Done);
        }

        private void Step(Routine routine)
        {
            try
            {
                if (routine.Enumerator.MoveNext())
                {
                    routine.WakeTime = routine.Enumerator.Current;
                }
                else
                {
                    routine.Done = true;
                }
            }
            catch (Exception e)
            {
                routine.Done = true;
                Debug.LogError(e);
            }
        }

        private static void SetPaused(string tag, bool paused)
        {
            if (_instance == null || tag == null)
            {
                return;
            }

            for (int i = 0; i < _instance._routines.Count; i++)
            {
                if (_instance._routines[i].Tag == tag)
                {
                    _instance._routines[i].Paused = paused;
                }
            }
        }
        #endregion
    }
}
