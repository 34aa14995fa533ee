/*
 * In-memory index from integer tags to the game objects bound to them. AddTag fills it and HasTag
 * queries it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Framework.Util {
	public class TagSearcher {

        #region Fields

        /// <summary>
        /// Each list holds an object at most once per tag. Lookups scan the list, so their cost
        /// grows with the number of objects under that tag.
        /// </summary>
        private Dictionary<int, List<GameObject>> _tagDict;

        #endregion // Fields

        #region Methods
        public TagSearcher() {
            _tagDict = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Binds a tag to game object.
        /// </summary>
        public void AddTag(GameObject go, int tag) {
            if (_tagDict.ContainsKey(tag)) {
                if (!_tagDict[tag].Contains(go)) {
                    _tagDict[tag].Add(go);
                }
            } else {
                _tagDict.Add(tag, new List<GameObject>());
                _tagDict[tag].Add(go);
            }
        }

        /// <summary>
        /// Returns if the gameobject has this tag.
        /// </summary>
        public bool HasTag(GameObject go, int tag) {
            if (_tagDict.ContainsKey(tag)) {
                return _tagDict[tag].Contains(go);
            }

            // A tag that was never added reports false for every object.
            return false;
        }
        #endregion // Methods
	}
}
