/*
 * Attaches effects to the vertices of a mesh and keeps them there as the mesh changes. Start
 * creates one transform per vertex: a pooled effect for vertices chosen by RandomBoolean(0.1f),
 * and an empty object for the rest. Update then moves each transform to its vertex's current world
 * position.
 */
using UnityEngine;
using TelraNor.Util;
using System.Collections.Generic;

namespace Framework.Util {
    public class SpawnOnMesh : MonoBehaviour {
        #region Fields
        [SerializeField]
        private MeshRenderer _meshRenderer;

        [SerializeField]
        private MeshFilter _meshFilter;

        [SerializeField]
        private GameObject _effect;

        // modified vertices
        private Vector3[] _vertices;

        private Transform _trans;

        private Mesh _mesh;

        /// <summary>
        /// One entry per vertex, in vertex order, so entry i always follows vertex i.
        /// </summary>
        private List<Transform> _effects;
        #endregion // Fields

        #region Methods
        private void Start() {
            _effects = new List<Transform>();
            _trans = transform;
            _mesh = _meshFilter.mesh;
            _vertices = _mesh.vertices;

            // initialize effect positions
            for (int i = 0; i < _vertices.Length; ++i) {
                // TransformPoint turns the vertex's local position into a world position.
                var pos = _trans.TransformPoint(_vertices[i]);
                if (MathUtils.RandomBoolean(0.1f)) {
                    var effect = PoolFactory.Spawn(_effect, pos, Quaternion.identity).transform;
                    _effects.Add(effect);
                } else {
                    // Vertices without an effect still get an empty object, so list indices stay
                    // aligned with vertex indices.
                    var effect = new GameObject().transform;
                    _effects.Add(effect);
                }
            }

        }

        private void Update() {
            // update vertices
            _vertices = _mesh.vertices;

            for (int i = 0; i < _vertices.Length; ++i) {
                _effects[i].position = _trans.TransformPoint(_vertices[i]);
            }
        }
        #endregion // Methods
    }
}
