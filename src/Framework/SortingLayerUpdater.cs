/*
 * Singleton that keeps a registry of AutoSortingLayer components and ticks each one with the
 * current time in LateUpdate, after the frame's Update movement. Components register through
 * static Add and Remove, which forward to Instance. A set of instance ids keeps each component in
 * the list at most once.
 */
using System;
using System.Collections.Generic;
using Framework.Util;
using TelraNor.Util;
using UnityEngine;

namespace Framework
{
    public class SortingLayerUpdater : SingletonMonoBehaviour<SortingLayerUpdater>
    {
        private List<AutoSortingLayer> _sortingLayers;
        private HashSet<int> _lookup;

        protected override void Awake()
        {
            base.Awake();

            _sortingLayers = new List<AutoSortingLayer>(50);
            _lookup = new HashSet<int>();
        }

        void LateUpdate()
        {
            // Entries destroyed without calling Remove compare equal to null and are skipped
            // rather than ticked.
            for (var i = 0; i < _sortingLayers.Count; ++i)
            {
                var current = _sortingLayers[i];

                if (current != null)
                {
                    current.Tick(Time.time);
                }
            }
        }

        public void add(AutoSortingLayer autoSortingLayer)
        {
            // _lookup is created in Awake, so any add or remove that reaches the instance before
            // Awake is ignored.
            if (_lookup != null && !_lookup.Contains(autoSortingLayer.GetInstanceID()))
            {
                _lookup.Add(autoSortingLayer.GetInstanceID());
                _sortingLayers.Add(autoSortingLayer);
            }            
        }
        
        public void remove(AutoSortingLayer autoSortingLayer)
        {
            if(_lookup != null && _lookup.Contains(autoSortingLayer.GetInstanceID()))
            {
                _lookup.Remove(autoSortingLayer.GetInstanceID());
                _sortingLayers.Remove(autoSortingLayer);
            }
        }

        public static void Add(AutoSortingLayer autoSortingLayer)
        {
            Instance.add(autoSortingLayer);
        }

        public static void Remove(AutoSortingLayer autoSortingLayer)
        {
            Instance.remove(autoSortingLayer);
        }
    }
}
