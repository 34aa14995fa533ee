/*
 * Serializable pairing of an attribute name with one modifier, exposing the modifier's value and
 * type.
 */
using TelraNor.Attributes;
using TelraNor.Inspector;
using System;
using UnityEngine;

namespace Framework.Attributes
{
    [Serializable]
    public class ModifierData
    {
        [SerializeField]
        private Keyword _attributeName;
        [SerializeField]
        private AttributeModifier _mod;

        public string AttributeNameStr { get; set; }

        /// <summary>
        /// A name set at runtime takes precedence over the serialized keyword; setting null falls
        /// back to the keyword.
        /// </summary>
        public string AttributeName { get { return AttributeNameStr == null ? _attributeName : AttributeNameStr; } set{ AttributeNameStr = value; } }
        public float Value { get { return _mod.Value; } set { _mod.Value = value; } }
        public AttributeModType ModType { get { return _mod.Type; } }

        public AttributeModifier Modifier { get { return _mod; } }
    }
}
