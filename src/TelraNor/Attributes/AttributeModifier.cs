/*
 * One change to an Attribute: a value and how it applies (see AttributeModType), ordered by its
 * type. Source names what added it, so all modifiers of one source can be removed together.
 * While a modifier sits in an attribute (Attribute is set by AddModifier and cleared on removal),
 * setting Value recalculates that attribute at once.
 */
using System;
using UnityEngine;

namespace TelraNor.Attributes
{
    [Serializable]
    public class AttributeModifier
    {
        [SerializeField]
        private float _value;

        [SerializeField]
        private AttributeModType _type;

        [NonSerialized]
        private object _source;

        [NonSerialized]
        private Attribute _attribute;

        public AttributeModifier()
        {
        }

        public AttributeModifier(float value, AttributeModType type) : this(value, type, null)
        {
        }

        public AttributeModifier(float value, AttributeModType type, object source)
        {
            _value = value;
            _type = type;
            _source = source;
        }

        public float Value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (_attribute != null)
                {
                    _attribute.RecalculateValue();
                }
            }
        }

        public AttributeModType Type { get { return _type; } }

        public int Order { get { return (int) _type; } }

        public object Source { get { return _source; } set { _source = value; } }

        public Attribute Attribute { get { return _attribute; } set { _attribute = value; } }
    }
}
