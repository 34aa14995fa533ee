/*
 * Null status engine for actors without a StatusEngine: it is always locked, adds nothing, has
 * nothing and clears nothing, so callers need no null checks.
 */
using System;
using UnityEngine;

namespace Framework.Status
{
    public class DefaultStatusEngine : IStatusEngine
    {
        public static readonly IStatusEngine NullStatusEngine = new DefaultStatusEngine();

        private DefaultStatusEngine()
        {
        }

        public bool IsLocked { get { return true; } set { } }

        public bool IgnoreNegativeStatus { get { return true; } set { } }

        public void Initialize(Transform root) { }

        public void Tick() { }

        public void SetActiveRenderer(bool active) { }

        public BaseStatus AddStatus(GameObject source, int sourceId, GameObject prefab, bool forced = false)
        {
            return null;
        }

        public void AddStatuses(GameObject source, int sourceId, GameObject[] prefabs) { }

        public bool HasStatus<T>() where T : BaseStatus
        {
            return false;
        }

        public bool HasStatus<T>(int sourceId) where T : BaseStatus
        {
            return false;
        }

        public bool HasStatus(int sourceId)
        {
            return false;
        }

        public bool HasStatus(Type type)
        {
            return false;
        }

        public T GetStatus<T>(int sourceId) where T : BaseStatus
        {
            return null;
        }

        public bool HasStatusWithTag(StatusTag tag)
        {
            return false;
        }

        public bool IsDebuff()
        {
            return false;
        }

        public void SetImmune<T>(bool immune) where T : BaseStatus { }

        public void SetImmune(Type type, bool immune) { }

        public void SetImmune(StatusTag tag, bool immune) { }

        public void ClearStatus(BaseStatus status, bool skipEnd = false) { }

        public void ClearStatuses(int sourceId, bool skipEnd = false) { }

        public void ClearStatuses<T>(bool skipEnd = false) where T : BaseStatus { }

        public void ClearStatuses<T>(int sourceId, bool skipEnd = false) where T : BaseStatus { }

        public void ClearAllNegativeStatuses(bool skipEnd = false) { }

        public void ClearAllStatus(bool skipEnd = false) { }
    }
}
