/*
 * Owns the grid containers and the obstacle list, and turns path requests into queued work for a
 * PathProvider that runs on each Update. Awake builds the provider, the callback table and the
 * request pool, initializes each container, collects Blockable components under the obstacle root,
 * and then lets the obstacles mark their cells. RequestPath finds the container for an agent
 * layer, fills a pooled PathRequest and enqueues it. When the provider reports a result, the
 * stored callback for that id runs once and the request goes back to the pool.
 */
using System;
using System.Collections.Generic;
using EpPathFinding.cs;
using TelraNor.Pooling;
using TelraNor.Util;
using UnityEngine;

namespace Framework.PathFinding
{
    public class GridManager : SingletonMonoBehaviour<GridManager>
    {
        [SerializeField] private GridContainer[] _grids;
        [SerializeField] private Transform _obstacleRoot;
        /// <summary>
        /// Used both as the provider's per-frame limit and as the pool's starting size.
        /// </summary>
        [SerializeField] [Range(0, 50)] private int _maxPathPerFrame = 5;
        
        private List<Blockable> _obstacles;
        private PathProvider _pathProvider;
        /// <summary>
        /// Holds one callback per request id. An entry exists only while its request is queued and
        /// is removed once its callback has run.
        /// </summary>
        private Dictionary<int, Action<List<GridPos>>> _requestCallbacks;
        private ObjectPool<PathRequest> _pathRequestPool;

        public GridContainer[] GridContainers => _grids;

        /// <summary>
        /// Unity runs Awake before OnEnable on the same object, so _pathProvider already exists
        /// here.
        /// </summary>
        private void OnEnable()
        {
            _pathProvider.OnFindingPathComplete += OnFindingPathComplete;
        }

        private void OnDisable()
        {
            _pathProvider.OnFindingPathComplete -= OnFindingPathComplete;
        }

        protected override void Awake()
        {
            base.Awake();
            
            _pathProvider = new PathProvider(_maxPathPerFrame);
            _requestCallbacks = new Dictionary<int, Action<List<GridPos>>>();
            _pathRequestPool = new ObjectPool<PathRequest>(() => new PathRequest(0), _maxPathPerFrame);
            foreach (var container in _grids)
            {
                container.Initialize();
            }

            // Only active children are scanned, and each one contributes at most the first
            // Blockable found on it or under it.
            _obstacles = new List<Blockable>(5);
            for (int i = 0; i < _obstacleRoot.childCount; i++)
            {
                if (_obstacleRoot.GetChild(i).gameObject.activeInHierarchy)
                {
                    var blockable = _obstacleRoot.GetChild(i).GetComponentInChildren<Blockable>();
                    if (blockable != null)
                    {
                        _obstacles.Add(blockable);
                    }
                } 
            }

            InitializeObstacles();
        }

        private void Update()
        {
            _pathProvider.Run();
        }

        /// <summary>
        /// An agent layer that belongs to no container counts as not available.
        /// </summary>
        public bool IsCellAvailableAt(AgentLayer agentLayer, Vector3 position)
        {
            var grid = GetGrid(agentLayer);
            if (grid != null)
            {
                return grid.IsWorldPositionAvailable(position);
            }

            return false;
        }

        public bool IsInsideObstacle(Vector3 position)
        {
            for (int i = 0; i < _obstacles.Count; i++)
            {
                var blockable = _obstacles[i];
                if (blockable != null)
                {
                    if (blockable.IsInside(position))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        

        /// <summary>
        /// Returns the first container that lists the layer, so if several share a layer the
        /// earliest in _grids wins; returns null when none does.
        /// </summary>
        public GridContainer GetGrid(AgentLayer agentLayer)
        {
            foreach (var container in _grids)
            {
                foreach (var layer in container.AgentLayers)
                {
                    if (agentLayer == layer)
                    {
                        return container;
                    }
                }
            }

            return null;
        }

        public void AddObstacle(Blockable obstacle)
        {
            if (!_obstacles.Contains(obstacle))
            {
                _obstacles.Add(obstacle);
            }
        }

        /// <summary>
        /// Three passes in order: every container is cleared, then every obstacle marks its blocked
        /// cells, and only after all of them have done so does any obstacle set up its border
        /// cells.
        /// </summary>
        public void InitializeObstacles()
        {
            foreach (var container in _grids)
            {
                container.Clear();
            }

            for (int i = 0; i < _obstacles.Count; i++)
            {
                _obstacles[i].InitializeBlockedCells();
            }
            
            for (int i = 0; i < _obstacles.Count; i++)
            {
                _obstacles[i].InitializeBorderCells();
            }
        }

        /// <summary>
        /// Removing an obstacle does not run InitializeObstacles again, so the cells it blocked
        /// stay blocked until that runs.
        /// </summary>
        public void RemoveObstacle(Blockable obstacle)
        {
            _obstacles.Remove(obstacle);
        }

        /// <summary>
        /// An id that is already queued counts as success and keeps its first callback; the new one
        /// is dropped. Priority is the Manhattan distance between the cells, for example (1,2) to
        /// (4,6) gives 3 + 4 = 7, and the priority queue serves lower values first.
        /// </summary>
        public bool RequestPath(
            int requestId,
            AgentLayer agentLayer,
            GridPos startCell,
            GridPos endCell,
            Action<List<GridPos>> OnComplete)
        {
            if (_pathProvider.AlreadyInQueue(requestId))
            {
                return true;
            }

            var grid = GetGrid(agentLayer);
            var priority = Mathf.Abs(startCell.x - endCell.x) + Mathf.Abs(startCell.y - endCell.y);
            var request = _pathRequestPool.GetItem();
            request.Set(requestId, grid, startCell, endCell, priority);
            var isSuccess = _pathProvider.RequestPath(request);
            if (isSuccess)
            {
                _requestCallbacks.Add(requestId, OnComplete);
            }
            else
            {
                // A refused request goes straight back to the pool.
                _pathRequestPool.ReleaseItem(request);
            }
            return isSuccess;
        }
        
        /// <summary>
        /// Called from inside PathProvider.Run. Only ids with a stored callback are handled. The
        /// path may come from the cache, so the list passed to the callback can be the same object
        /// other requests receive.
        /// </summary>
        private void OnFindingPathComplete(PathRequest request, List<GridPos> path)
        {
            int requestId = request.RequestId;
            if (_requestCallbacks.ContainsKey(requestId))
            {
                _requestCallbacks[requestId].Invoke(path);
                _requestCallbacks.Remove(requestId);
                _pathRequestPool.ReleaseItem(request);
            }
        }
    }
}
