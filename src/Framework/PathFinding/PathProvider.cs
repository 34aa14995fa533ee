/*
 * Queues path requests by priority and serves up to MaxPathPerFrame of them on each Run call. A
 * request is answered from its grid's PathCache when the same start and end were solved before;
 * otherwise A* runs and the result goes into the cache. A set of request ids mirrors the queue, so
 * a second request with the same id is refused while the first waits. Each finished request is
 * reported through OnFindingPathComplete, and its id leaves the set afterwards.
 */
using System.Collections.Generic;
using EpPathFinding.cs;
using Priority_Queue;

namespace Framework.PathFinding
{
    public class PathProvider
    {
        public delegate void FindingPathComplele(PathRequest request, List<GridPos> path);
        
        public event FindingPathComplele OnFindingPathComplete;

        public int MaxPathPerFrame = 5;
        public bool HasPendingRequest { get { return _queue.Count > 0; } }

        /// <summary>
        /// Dequeues the lowest priority value first.
        /// </summary>
        private SimplePriorityQueue<PathRequest, float> _queue;
        /// <summary>
        /// Fallback cache used when the parameters have no search grid.
        /// </summary>
        private PathCache _cache;
        private PathRequest _currentRequest;
        private HashSet<int> _enqueuedRequestId;
        private Dictionary<BaseGrid, PathCache> _gridCaches;
        
        public PathProvider()
        {
            _queue = new SimplePriorityQueue<PathRequest, float>();
            _enqueuedRequestId = new HashSet<int>();
            _cache = new PathCache();
            _gridCaches = new Dictionary<BaseGrid, PathCache>();
        }

        /// <summary>
        /// Keeps one cache per BaseGrid instance, created on first use, so paths from different
        /// grids never mix.
        /// </summary>
        private PathCache GetCache(AStarParam param)
        {
            if (param == null || param.SearchGrid == null)
                return _cache;
            PathCache cache;
            if (!_gridCaches.TryGetValue(param.SearchGrid, out cache))
            {
                cache = new PathCache();
                _gridCaches[param.SearchGrid] = cache;
            }
            return cache;
        }

        public PathProvider(int maxPathPerFrame) : this()
        {
            MaxPathPerFrame = maxPathPerFrame;
        }

        public bool RequestPath(PathRequest request)
        {
            if (AlreadyInQueue(request.RequestId))
            {
                return false;
            }
            
            _enqueuedRequestId.Add(request.RequestId);
            _queue.Enqueue(request, request.Priority);
            return true;
        }

        /// <summary>
        /// Each pass dequeues one request, so at most MaxPathPerFrame finish per call. Example:
        /// with 7 queued and a limit of 5, two are left for the next call; with 3 queued, the loop
        /// stops after the third because the queue is empty. The id is removed only after the
        /// event, so a handler asking again with the same id still finds it queued.
        /// </summary>
        public void Run()
        {
            if (!HasPendingRequest)
                return;

            for (int i = 0; i < MaxPathPerFrame; i++)
            {
                _currentRequest = _queue.Dequeue();
                List<GridPos> path = null;
                PathCache cache = GetCache(_currentRequest.Param as AStarParam);
                if (cache.HasPath(_currentRequest.StartCell, _currentRequest.EndCell))
                {
                    path = cache.GetPath(_currentRequest.StartCell, _currentRequest.EndCell);
                }
                else
                {
                    // A path at least MinPathLength long is stored, so a later identical request
                    // on the same grid receives that same list object.
                    path = AStarFinder.FindPath(_currentRequest.Param as AStarParam);
                    cache.Cache(path);
                }

                if (OnFindingPathComplete != null)
                {
                    OnFindingPathComplete.Invoke(_currentRequest, path);
                }

                _enqueuedRequestId.Remove(_currentRequest.RequestId);

                if (!HasPendingRequest)
                {
                    _currentRequest = null;
                    break;
                }
            }
        }

        public bool AlreadyInQueue(int requestId)
        {
            return _enqueuedRequestId.Contains(requestId);
        }
    }
}
