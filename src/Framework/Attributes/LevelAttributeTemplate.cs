/*
 * Asset, created from the Attributes menu, that lists for each attribute name an array of
 * modifiers indexed by level.
 */
using TelraNor.Attributes;
using TelraNor.Inspector;
using System;
using UnityEngine;

namespace Framework.Attributes
{
    [CreateAssetMenu(fileName = "Level Stat", menuName = "Attributes/Level Stat")]
    public class LevelAttributeTemplate : ScriptableObject
    {
        [Serializable]
        public class LevelAttribute
        {
            [SerializeField]
            private Keyword _attributeName;
            [SerializeField]
            private AttributeModifier[] _modData;

            public string AttributeName { get { return _attributeName; } }
            public AttributeModifier[] ModifierData { get { return _modData; } }
        }

        [SerializeField]
        private LevelAttribute[] _levelAttributes;

        public LevelAttribute[] LevelAttributes { get { return _levelAttributes; } }

        public AttributeModifier GetData(string name, int level)
        {
            foreach (var attribute in _levelAttributes)
            {
                if (attribute.AttributeName.CompareTo(name) == 0)
                {
                    // Level is a zero-based index into the first matching attribute's modifier
                    // array; an index past the end throws, and an unknown name returns null.
                    return attribute.ModifierData[level];
                }
            }

            return null;
        }

        public LevelAttribute GetLevelAttribute(int level)
        {
            // Returns the list entry at position level; an out-of-range level throws.
            return _levelAttributes[level];
        }
    }
}
