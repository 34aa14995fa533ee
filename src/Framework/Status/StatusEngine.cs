/*
 * Runs the statuses of the actor it belongs to. AddStatus spawns a status prefab from the pool as
 * a child of the actor's root, records its source and starts it; "ast" (actor object, status) is
 * broadcast once it runs and "rst" once it has ended and been removed. Tick, called by the actor
 * each frame, executes every running status and ends those whose duration is over. A status
 * applied again by the same source is refreshed rather than stacked once MaxStack instances run
 * (MaxGlobalStack limits it over all sources); one marked Override is started over instead.
 * Immunities are counted, so two statuses granting the same immunity both have to lift it.
 */
using System;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    [DisallowMultipleComponent]
    public class StatusEngine : MonoBehaviour, IStatusEngine
    {
        /// <summary>
        /// Scales the duration of negative statuses started on this actor (0.5 halves them).
        /// </summary>
        [SerializeField]
        [Range(0f, 2f)]
        private float _negativeStatusDurationMul = 1f;

        private Transform _root;
        private GameObject _owner;
        private readonly List<BaseStatus> _statuses = new List<BaseStatus>();
        private readonly List<BaseStatus> _buffer = new List<BaseStatus>();
        private readonly Dictionary<Type, int> _immuneTypes = new Dictionary<Type, int>();
        private readonly Dictionary<StatusTag, int> _immuneTags = new Dictionary<StatusTag, int>();
        private bool _rendererActive = true;

        public bool IsLocked { get; set; }

        public bool IgnoreNegativeStatus { get; set; }

        public float NegativeStatusDurationMul
        {
            get { return _negativeStatusDurationMul; }
            set { _negativeStatusDurationMul = value; }
        }

        /// <summary>
        /// The statuses that currently run, oldest first.
        /// </summary>
        public IEnumerable<BaseStatus> Statuses
        {
            get { return _statuses; }
        }

        private Transform Root
        {
            get
            {
                if (_root == null)
                {
                    _root = transform;
                }
                return _root;
            }
        }

        /// <summary>
        /// The actor's object, named in the "ast"/"rst" broadcasts: the Actor this engine belongs
        /// to (on this object or above it), else this object.
        /// </summary>
        private GameObject Owner
        {
            get
            {
                if (_owner == null)
                {
                    Actor actor = GetComponentInParent<Actor>();
                    _owner = actor != null ? actor.gameObject : gameObject;
                }
                return _owner;
            }
        }

        public void Initialize(Transform root)
        {
            _root = root;
        }

        public void Tick()
        {
            if (_statuses.Count == 0)
            {
                return;
            }
            float deltaTime = Time.deltaTime;
            // Statuses may stop, add or clear statuses while they execute, so the frame works on
            // a copy and skips any that are no longer owned by this engine.
            _buffer.Clear();
            _buffer.AddRange(_statuses);
            for (int i = 0; i < _buffer.Count; i++)
            {
                BaseStatus status = _buffer[i];
                if (status == null)
                {
                    _statuses.Remove(status);
                    continue;
                }
                if (status.Engine != this || !status.IsRunning)
                {
                    continue;
                }
                if (status.Tick(deltaTime))
                {
                    RemoveStatus(status, false);
                }
            }
            _buffer.Clear();
        }

        public void SetActiveRenderer(bool active)
        {
            _rendererActive = active;
            for (int i = 0; i < _statuses.Count; i++)
            {
                if (_statuses[i] != null)
                {
                    _statuses[i].SetActiveRenderer(active);
                }
            }
        }

        public BaseStatus AddStatus(GameObject source, int sourceId, GameObject prefab, bool forced = false)
        {
            if (prefab == null)
            {
                return null;
            }
            BaseStatus template = prefab.GetComponent<BaseStatus>();
            if (template == null)
            {
                return null;
            }
            if (!forced && (IsLocked || (IgnoreNegativeStatus && template.IsNegative) || IsImmune(template)))
            {
                return null;
            }

            BaseStatus existing = FindStackLimit(template, sourceId);
            if (existing != null)
            {
                if (existing.Override)
                {
                    existing.SourceGameObject = source;
                    existing.Restart();
                }
                else
                {
                    existing.ResetDuration();
                }
                return existing;
            }

            GameObject go = PoolFactory.Spawn(prefab, Root);
            BaseStatus status = go != null ? go.GetComponent<BaseStatus>() : null;
            if (status == null)
            {
                return null;
            }
            status.Engine = this;
            status.SourceGameObject = source;
            status.SourceId = sourceId;
            status.DurationMultiplier = status.IsNegative ? _negativeStatusDurationMul : 1f;
            _statuses.Add(status);
            if (!_rendererActive)
            {
                status.SetActiveRenderer(false);
            }

            status.StartStatus();
            if (!status.IsRunning || status.Engine != this)
            {
                // It stopped itself while starting (a knock down on a shackled actor).
                return null;
            }
            Messenger.Broadcast<GameObject, BaseStatus>("ast", Owner, status);
            return status;
        }

        public void AddStatuses(GameObject source, int sourceId, GameObject[] prefabs)
        {
            if (prefabs == null)
            {
                return;
            }
            for (int i = 0; i < prefabs.Length; i++)
            {
                AddStatus(source, sourceId, prefabs[i], false);
            }
        }

        public bool HasStatus<T>() where T : BaseStatus
        {
            return Find(typeof(T), null) != null;
        }

        public bool HasStatus<T>(int sourceId) where T : BaseStatus
        {
            return Find(typeof(T), sourceId) != null;
        }

        public bool HasStatus(int sourceId)
        {
            return Find(null, sourceId) != null;
        }

        public bool HasStatus(Type type)
        {
            return type != null && Find(type, null) != null;
        }

        public T GetStatus<T>(int sourceId) where T : BaseStatus
        {
            return Find(typeof(T), sourceId) as T;
        }

        public bool HasStatusWithTag(StatusTag tag)
        {
            for (int i = 0; i < _statuses.Count; i++)
            {
                BaseStatus s = _statuses[i];
                if (s != null && s.IsRunning && s.HasTag(tag))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsDebuff()
        {
            for (int i = 0; i < _statuses.Count; i++)
            {
                BaseStatus s = _statuses[i];
                if (s != null && s.IsRunning && s.IsNegative)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetImmune<T>(bool immune) where T : BaseStatus
        {
            SetImmune(typeof(T), immune);
        }

        public void SetImmune(Type type, bool immune)
        {
            if (type != null)
            {
                Count(_immuneTypes, type, immune);
            }
        }

        public void SetImmune(StatusTag tag, bool immune)
        {
            Count(_immuneTags, tag, immune);
        }

        public void ClearStatus(BaseStatus status, bool skipEnd = false)
        {
            if (status != null && status.Engine == this)
            {
                RemoveStatus(status, skipEnd);
            }
        }

        public void ClearStatuses(int sourceId, bool skipEnd = false)
        {
            RemoveAll(null, sourceId, false, skipEnd);
        }

        public void ClearStatuses<T>(bool skipEnd = false) where T : BaseStatus
        {
            RemoveAll(typeof(T), null, false, skipEnd);
        }

        public void ClearStatuses<T>(int sourceId, bool skipEnd = false) where T : BaseStatus
        {
            RemoveAll(typeof(T), sourceId, false, skipEnd);
        }

        public void ClearAllNegativeStatuses(bool skipEnd = false)
        {
            RemoveAll(null, null, true, skipEnd);
        }

        public void ClearAllStatus(bool skipEnd = false)
        {
            RemoveAll(null, null, false, skipEnd);
        }

        /// <summary>
        /// Takes a status out of the engine: it ends (End runs unless skipped), "rst" is broadcast
        /// and its object goes back to the pool.
        /// </summary>
        internal void RemoveStatus(BaseStatus status, bool skipEnd)
        {
            if (status == null)
            {
                return;
            }
            _statuses.Remove(status);
            bool wasRunning = status.Finish(skipEnd);
            status.Engine = null;
            if (wasRunning)
            {
                Messenger.Broadcast<GameObject, BaseStatus>("rst", Owner, status);
            }
            PoolFactory.Despawn(status.gameObject);
        }

        private void RemoveAll(Type type, int? sourceId, bool negativeOnly, bool skipEnd)
        {
            _buffer.Clear();
            for (int i = 0; i < _statuses.Count; i++)
            {
                BaseStatus s = _statuses[i];
                if (s == null || (negativeOnly && !s.IsNegative) || !Matches(s, type, sourceId))
                {
                    continue;
                }
                _buffer.Add(s);
            }
            // A copy, since ending one status may clear others (a composite clears its parts).
            BaseStatus[] targets = _buffer.ToArray();
            _buffer.Clear();
            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i] != null && targets[i].Engine == this)
                {
                    RemoveStatus(targets[i], skipEnd);
                }
            }
        }

        private BaseStatus Find(Type type, int? sourceId)
        {
            for (int i = 0; i < _statuses.Count; i++)
            {
                BaseStatus s = _statuses[i];
                if (s != null && s.IsRunning && Matches(s, type, sourceId))
                {
                    return s;
                }
            }
            return null;
        }

        private static bool Matches(BaseStatus status, Type type, int? sourceId)
        {
            if (type != null && !type.IsInstanceOfType(status))
            {
                return false;
            }
            return !sourceId.HasValue || status.SourceId == sourceId.Value;
        }

        /// <summary>
        /// The running instance a new application of the template refreshes instead of adding
        /// one more: the oldest from the same source once MaxStack of them run, else the oldest
        /// of all once MaxGlobalStack run. Null when another instance may be added.
        /// </summary>
        private BaseStatus FindStackLimit(BaseStatus template, int sourceId)
        {
            Type type = template.GetType();
            BaseStatus oldestSameSource = null;
            BaseStatus oldest = null;
            int sameSource = 0;
            int all = 0;
            for (int i = 0; i < _statuses.Count; i++)
            {
                BaseStatus s = _statuses[i];
                if (s == null || !s.IsRunning || s.GetType() != type)
                {
                    continue;
                }
                all++;
                if (oldest == null)
                {
                    oldest = s;
                }
                if (s.SourceId == sourceId)
                {
                    sameSource++;
                    if (oldestSameSource == null)
                    {
                        oldestSameSource = s;
                    }
                }
            }
            if (sameSource >= Mathf.Max(1, template.MaxStack))
            {
                return oldestSameSource;
            }
            if (template.MaxGlobalStack > 0 && all >= template.MaxGlobalStack)
            {
                return oldest;
            }
            return null;
        }

        private bool IsImmune(BaseStatus template)
        {
            Type type = template.GetType();
            foreach (KeyValuePair<Type, int> pair in _immuneTypes)
            {
                if (pair.Value > 0 && pair.Key.IsAssignableFrom(type))
                {
                    return true;
                }
            }
            foreach (KeyValuePair<StatusTag, int> pair in _immuneTags)
            {
                if (pair.Value > 0 && template.HasTag(pair.Key))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Count<TKey>(Dictionary<TKey, int> counts, TKey key, bool add)
        {
            int n;
            counts.TryGetValue(key, out n);
            n = add ? n + 1 : Mathf.Max(0, n - 1);
            counts[key] = n;
        }
    }
}
