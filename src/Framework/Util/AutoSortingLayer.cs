/*
 * Keeps a 2D object drawn in the right order: objects lower on the screen (smaller y) are drawn in
 * front. While enabled it is registered with SortingLayerUpdater, which ticks it every frame after
 * movement; the sorting order of its renderers is recomputed from the object's y position (plus an
 * offset) at most every _interval seconds. Refresh recomputes it at once (after a move made by
 * hand).
 */
using UnityEngine;

namespace Framework.Util
{
    public class AutoSortingLayer : MonoBehaviour
    {
        /// <summary>
        /// Sorting orders per world unit of height.
        /// </summary>
        [SerializeField]
        private float _precision = 100f;

        /// <summary>
        /// Added to the computed order (to draw an object just above or below what stands at its
        /// height).
        /// </summary>
        [SerializeField]
        private int _offset;

        [SerializeField]
        [Range(0f, 1f)]
        private float _interval;

        private Renderer[] _renderers;
        private Transform _trans;
        private float _lastTick = float.MinValue;

        private void Awake()
        {
            _trans = transform;
            _renderers = GetComponentsInChildren<Renderer>();
        }

        private void OnEnable()
        {
            Refresh();
            if (SortingLayerUpdater.Instance != null)
            {
                SortingLayerUpdater.Add(this);
            }
        }

        private void OnDisable()
        {
            if (SortingLayerUpdater.Instance != null)
            {
                SortingLayerUpdater.Remove(this);
            }
        }

        public void Tick(float time)
        {
            if (time - _lastTick < _interval)
            {
                return;
            }
            _lastTick = time;
            Refresh();
        }

        public void Refresh()
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            if (_renderers == null)
            {
                _renderers = GetComponentsInChildren<Renderer>();
            }
            int order = _offset - Mathf.RoundToInt(_trans.position.y * _precision);
            for (int i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                {
                    _renderers[i].sortingOrder = order;
                }
            }
        }
    }
}
