/*
 * Keeps a registry of areas and answers point queries against it. Areas add themselves on Start
 * and are scanned in registration order, and the first match wins. A negative area has a score
 * below zero, or below a given threshold, and a query can be limited to one group id. Null
 * entries, such as those left by destroyed areas, are skipped.
 */
using System.Collections.Generic;
using TelraNor.Util;
using UnityEngine;

namespace Framework.PathFinding
{
	public class AreaManager : SingletonMonoBehaviour<AreaManager>
	{
        /// <summary>
        /// Registered areas in insertion order; it holds no duplicates because AddArea checks
        /// before adding.
        /// </summary>
        private List<BaseArea> _areas;

        protected override void Awake()
        {
            base.Awake();
            // Ten is only the initial capacity; the list grows as needed.
            _areas = new List<BaseArea>(10);
        }

        public void AddArea(BaseArea area)
        {
            if (!_areas.Contains(area))
            {
                _areas.Add(area);
            }
        }

        public void RemoveArea(BaseArea area)
        {
            // Removing an area that was never added does nothing.
            _areas.Remove(area);
        }

        public bool InsideNegativeArea(Vector3 position)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.Score < 0f && area.Contains(position))
                {
                    return true;
                }
            }

            return false;
        }

        public bool InsideNegativeArea(Vector3 position, int groupId)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.Score < 0f && area.GroupId == groupId && area.Contains(position))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: with a threshold of 0.5, an area scored 0.3 counts, so this overload also
        /// matches positive scores below the threshold.
        /// </summary>
        public bool InsideNegativeArea(Vector3 position, int groupId, float scoreThreshold)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.Score < scoreThreshold && area.GroupId == groupId && area.Contains(position))
                {
                    return true;
                }
            }

            return false;
        }

        public bool InsideAreaOfType<T>(Vector3 position) where T : BaseArea
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                // The type comparison is exact, so subclasses of T do not match.
                if (area != null && area.GetType() == typeof(T) && area.Contains(position))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as InsideAreaOfType, but returns the first matching area, or null when none
        /// contains the point.
        /// </summary>
        public BaseArea FindInsideAreaOfType<T>(Vector3 position) where T : BaseArea
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.GetType() == typeof(T) && area.Contains(position))
                {
                    return area;
                }
            }

            return null;
        }

        /// <summary>
        /// Same test as the matching InsideNegativeArea overload, but returns the first area found,
        /// or null.
        /// </summary>
        public BaseArea GetFirstNegativeArea(Vector3 position)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.Score < 0f && area.Contains(position))
                {
                    return area;
                }
            }

            return null;
        }

        public BaseArea GetFirstNegativeArea(Vector3 position, int groupId)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                BaseArea area = _areas[i];
                if (area != null && area.Score < 0f && area.GroupId == groupId && area.Contains(position))
                {
                    return area;
                }
            }

            return null;
        }
	}
}
