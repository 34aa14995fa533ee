/*
 * Runs the statuses on an actor: adding them from prefabs (with stacking, locks and immunities),
 * ticking them each frame, querying and clearing them. StatusEngine is the component;
 * DefaultStatusEngine the null object for actors without one. A source id groups the statuses one
 * source (a skill, a trap, an aura) applied, so that source can clear them again.
 */
using System;
using UnityEngine;

namespace Framework.Status
{
    public interface IStatusEngine
    {
        /// <summary>
        /// While locked no status is added unless forced (death, rebirth, victory pose).
        /// </summary>
        bool IsLocked { get; set; }

        /// <summary>
        /// While set negative statuses are not added unless forced.
        /// </summary>
        bool IgnoreNegativeStatus { get; set; }

        void Initialize(Transform root);

        void Tick();

        void SetActiveRenderer(bool active);

        BaseStatus AddStatus(GameObject source, int sourceId, GameObject prefab, bool forced = false);

        void AddStatuses(GameObject source, int sourceId, GameObject[] prefabs);

        bool HasStatus<T>() where T : BaseStatus;

        bool HasStatus<T>(int sourceId) where T : BaseStatus;

        bool HasStatus(int sourceId);

        bool HasStatus(Type type);

        T GetStatus<T>(int sourceId) where T : BaseStatus;

        bool HasStatusWithTag(StatusTag tag);

        /// <summary>
        /// True while a negative status runs.
        /// </summary>
        bool IsDebuff();

        void SetImmune<T>(bool immune) where T : BaseStatus;

        void SetImmune(Type type, bool immune);

        void SetImmune(StatusTag tag, bool immune);

        /// <summary>
        /// The clear methods end the statuses (running End) unless skipEnd is set, in which case
        /// they are removed without undoing their effect.
        /// </summary>
        void ClearStatus(BaseStatus status, bool skipEnd = false);

        void ClearStatuses(int sourceId, bool skipEnd = false);

        void ClearStatuses<T>(bool skipEnd = false) where T : BaseStatus;

        void ClearStatuses<T>(int sourceId, bool skipEnd = false) where T : BaseStatus;

        void ClearAllNegativeStatuses(bool skipEnd = false);

        void ClearAllStatus(bool skipEnd = false);
    }
}
