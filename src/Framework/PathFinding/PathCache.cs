/*
 * Stores found paths in a two-level dictionary, keyed first by start cell and then by end cell, so
 * a later request between the same two cells can reuse a list. Cache stores each path in both
 * directions: the path itself from start to end and a reversed copy from end to start. Paths
 * shorter than MinPathLength are not kept. GetPath hands out the stored list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using EpPathFinding.cs;

namespace Framework.PathFinding
{
    public class PathCache
    {
        private Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>> _cache;

        /// <summary>
        /// Default 5; paths with fewer points are not stored.
        /// </summary>
        public int MinPathLength = 5;
        public PathCache()
        {
            _cache = new Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>>();
        }

        public PathCache(int minPathLength)
        {
            _cache = new Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>>();
            MinPathLength = minPathLength;
        }

        /// <summary>
        /// Counts stored (start, end) pairs by summing the inner dictionaries. A cached path is
        /// stored once for each direction.
        /// </summary>
        public int PathCount
        {
            get
            {
                var count = 0;
                foreach (var node in _cache.Keys)
                {
                    count += _cache[node].Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Example: path A,B,C,D,E with nothing cached stores _cache[A][E] as the path and
        /// _cache[E][A] as E,D,C,B,A. If A to E is already cached, nothing changes.
        /// </summary>
        public void Cache(List<GridPos> path)
        {
            if (path.Count < MinPathLength)
                return;
            
            var start = path[0];
            var end = path[path.Count - 1];
            var reversePath = new List<GridPos>(path);
            reversePath.Reverse();
            
            if (!_cache.ContainsKey(start))
            {
                // startDic is built here but only used when end has no entry yet.
                var startDic = new Dictionary<GridPos, List<GridPos>>() {{start, reversePath}};

                var endDic = new Dictionary<GridPos, List<GridPos>>() {{end, path}};
                _cache.Add(start, endDic);

                if (_cache.ContainsKey(end))
                {
                    _cache[end].Add(start, reversePath);
                }
                else
                {
                    _cache.Add(end, startDic);
                }
            }
            else
            {
                if (!_cache[start].ContainsKey(end))
                {
                    _cache[start].Add(end, path);
                    if (_cache.ContainsKey(end))
                    {
                        _cache[end].Add(start, reversePath);
                    }
                    else
                    {
                        var startDic = new Dictionary<GridPos, List<GridPos>>() {{start, reversePath}};
                        _cache.Add(end, startDic);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the pair is missing.
        /// </summary>
        public List<GridPos> GetPath(GridPos start, GridPos end)
        {
            if (HasPath(start, end))
            {
                return _cache[start][end];
            }

            return null;
        }

        public bool HasPath(GridPos start, GridPos end)
        {
            return _cache.ContainsKey(start) && _cache[start].ContainsKey(end);
        }
    }
}
