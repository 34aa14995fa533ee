/*
 * Serializable pairing of a prefab with a chance that the inspector keeps between 0 and 1.
 */
using System;
using UnityEngine;

namespace Framework.Util
{
    [Serializable]
    public class ChanceData
    {
        [SerializeField]
        private GameObject _prefab;
        
        [SerializeField,Range(0,1)]
        private float _chance;

        public GameObject Prefab => _prefab;

        public float Chance => _chance;
    }
}
