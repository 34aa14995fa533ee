/*
 * Keeps a character's named attributes and notifies subscribers whenever one changes. Initialize
 * copies the inspector-authored attribute data into a name-keyed dictionary and gives each name an
 * empty listener list. From then on, each base-value or modifier change made through this
 * component pushes the attribute's resulting Value to every callback registered for that name.
 * Initialize must run before the other members; only SetBaseValue and the two value getters
 * tolerate it not having run. Copy transfers base values from another group, optionally scaled and
 * filtered.
 */
using TelraNor.Attributes;
using TelraNor.Inspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using Attribute = TelraNor.Attributes.Attribute;

namespace Framework.Attributes
{
    [DisallowMultipleComponent]
    public class AttributeGroup : MonoBehaviour
    {
        [SerializeField]
        private AttributeData[] _attributes;

        // attribute name -> attribute class
        private Dictionary<string, Attribute> _attrDict;

        /// <summary>
        /// One callback list per attribute name, created together with its dictionary entry so that
        /// InvokeListeners can index it without a key check.
        /// </summary>
        private Dictionary<string, List<Action<float>>> _listeners;

        public Dictionary<string, Attribute>.KeyCollection AttributeNames
        {
            get { return _attrDict.Keys; }
        }

        public AttributeData[] AttributeData
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Call this in your Awake
        /// </summary>
        public void Initialize()
        {
            // Sized to the serialized count as a starting capacity; attributes added later through
            // AddAttributeData still fit because the dictionaries grow.
            _attrDict = new Dictionary<string, Attribute>(_attributes.Length);
            _listeners = new Dictionary<string, List<Action<float>>>(_attributes.Length);

            // store attribute into a dictionary
            foreach (var attributeData in _attributes)
            {
                AddAttributeData(attributeData);
            }

            // Runs only after every serialized attribute is registered, so subclass setup can read
            // and change any of them.
            InitializeData();
        }

        private void InvokeListeners(string name)
        {
            // Each callback receives the computed Value, not the base value; the name must already
            // be registered or the indexer throws.
            foreach (var callback in _listeners[name])
            {
                callback(_attrDict[name].Value);
            }
        }

        /// <summary>
        /// Empty hook for subclasses, called once at the end of Initialize.
        /// </summary>
        protected virtual void InitializeData() { }

        /// <summary>
        /// Get attribute base values from the hadrcoded data, not recommended to use during runtime
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public AttributeData GetAttributeEditorData(string name)
        {
            for (int i = 0; i < _attributes.Length; i++)
            {
                var attr = _attributes[i];

                // CompareTo returning 0 means the names are equal; when names repeat, the first
                // entry in the array is returned.
                if (attr.Name.CompareTo(name) == 0)
                {
                    return attr;
                }
            }

            // Null means no serialized entry has this name.
            return null;
        }

        /// <summary>
        /// Get attribute base values from the hadrcoded data, not recommended to use during runtime
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public float GetAttributeEditorValue(string name)
        {
            for (int i = 0; i < _attributes.Length; i++)
            {
                var attr = _attributes[i];

                if (attr.Name.CompareTo(name) == 0)
                {
                    return attr.Attribute.BaseValue;
                }
            }

            // An unknown name also yields 0, so a 0 result cannot tell a missing attribute from a
            // stored 0.
            return 0;
        }

        /// <summary>
        /// Set attribute base values to the hardcoded data
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetAttributeEditorData(string name, float value)
        {
            for (int i = 0; i < _attributes.Length; i++)
            {
                var attr = _attributes[i];

                // Only the first entry with this name changes, and no listener is notified.
                if (attr.Name.CompareTo(name) == 0)
                {
                    attr.Attribute.BaseValue = value;
                    break;
                }
            }
        }

        public void SetAttributeMinValue(string name, float min)
        {
            // Unknown names are ignored silently, as in most name-based members here.
            if (_attrDict.ContainsKey(name))
            {
                _attrDict[name].SetConstraintMin(min);
            }
        }

        public void SetAttributeMaxValue(string name, float max)
        {
            if (_attrDict.ContainsKey(name))
            {
                _attrDict[name].SetConstraintMax(max);
            }
        }

        public void AddAttributeData(AttributeData data)
        {
            // Duplicate names are skipped, so the first data registered under a name keeps it,
            // including when the serialized array repeats a name.
            if (_attrDict.ContainsKey(data.Name))
            {
                return;
            }

            // add to the dict
            _attrDict.Add(data.Name, data.Attribute);

            // create new listener
            _listeners.Add(data.Name, new List<Action<float>>(3));

            // get the value
            data.Attribute.RecalculateValue();
        }

        /// <summary>
        /// Registers the callback and calls it once right away with the current Value, so a
        /// subscriber needs no separate initial read; for an unknown name nothing is registered or
        /// called.
        /// </summary>
        public void AddListener(string name, Action<float> callback)
        {
            if (_attrDict.ContainsKey(name))
            {
                // add the listener
                _listeners[name].Add(callback);

                // force it to be called once initial
                callback(_attrDict[name].Value);
            }
        }

        public void RemoveListener(string name, Action<float> callback)
        {
            if (_attrDict.ContainsKey(name))
            {
                // List.Remove drops only the first matching delegate, so a callback added twice
                // must be removed twice.
                _listeners[name].Remove(callback);
            }
        }

        public bool HasAttribute(string name)
        {
            return _attrDict.ContainsKey(name);
        }

        /// <summary>
        /// The new base value is stored first and then listeners receive the recomputed Value;
        /// before Initialize the null check makes this do nothing.
        /// </summary>
        public void SetBaseValue(string name, float value, bool callUpdater = true)
        {
            if (_attrDict != null && _attrDict.ContainsKey(name))
            {
                _attrDict[name].BaseValue = value;
                InvokeListeners(name);
            }
        }

        public float GetAttributeBaseValue(string name)
        {
            // Returns 0 both before Initialize and for an unknown name.
            if (_attrDict == null) return 0;

            if (_attrDict.ContainsKey(name))
            {
                return _attrDict[name].BaseValue;
            }
            return 0;
        }

        public float GetAttributeValue(string name)
        {
            // Value includes modifiers, unlike GetAttributeBaseValue; 0 before Initialize or for
            // an unknown name.
            if (_attrDict == null) return 0;

            if (_attrDict.ContainsKey(name))
            {
                return _attrDict[name].Value;
            }
            return 0;
        }

        public void AddModifier(string name, AttributeModifier mod, object source = null)
        {
            if (_attrDict.ContainsKey(name))
            {
                var attr = _attrDict[name];
                // The source is written onto the modifier itself, replacing any earlier one with
                // null when omitted, which is what RemoveModifiersFromSource matches on later.
                mod.Source = source;
                attr.AddModifier(mod);

                // call the listeners
                InvokeListeners(name);
            }
        }

        public void RemoveModifier(string name, AttributeModifier mod)
        {
            if (_attrDict.ContainsKey(name))
            {
                var attr = _attrDict[name];
                attr.RemoveModifier(mod);

                // call the listeners
                InvokeListeners(name);
            }
        }

        /// <summary>
        /// Remove all the modifiers that comes from the source given
        /// </summary>
        public void RemoveModifiersFromSource(object source)
        {
            // Listeners fire only for attributes that actually lost a modifier.
            foreach (var name in _attrDict.Keys)
            {
                bool remove = _attrDict[name].RemoveAllModifiersFromSource(source);
                if (remove)
                {
                    InvokeListeners(name);
                }
            }
        }

        /// <summary>
        /// Return the count for the modifier of a specific attribute from a specific source
        /// </summary>
        /// <param name="name"></param>
        /// <param name="source"></param>
        public int CountModifierFromSource(string name, object source)
        {
            // Returns 0 for an unknown name.
            int count = 0;
            if (_attrDict.ContainsKey(name))
            {
                var attr = _attrDict[name];
                var sourceCount = attr.CountModifiersFromSource(source);
                count += sourceCount;
            }
            return count;
        }

        /// <summary>
        /// Copies base values, not computed values, for names both groups have: a source base of
        /// 200 with percentage 0.5 sets this group's base to 100. Each copied name notifies its
        /// listeners.
        /// </summary>
        public void Copy(AttributeGroup attributeGroup, float percentage = 1)
        {
            foreach (var key in attributeGroup.AttributeNames)
            {
                if (this.HasAttribute(key))
                    this.SetBaseValue(key, attributeGroup.GetAttributeBaseValue(key) * percentage);
            }
        }

        public void Copy(AttributeGroup attributeGroup, Keyword[] _ignoreKeys, float percentage = 1)
        {
            foreach (var key in attributeGroup.AttributeNames)
            {
                bool ignore = false;

                foreach (var skey in _ignoreKeys)
                {
                    // Each Keyword is compared through its string conversion, so ignore entries
                    // must match names exactly.
                    if (key == (string)skey)
                    {
                        ignore = true;
                        break;
                    }
                }

                // Names on the ignore list keep this group's own base value.
                if (this.HasAttribute(key) && !ignore)
                    this.SetBaseValue(key, attributeGroup.GetAttributeBaseValue(key) * percentage, true);
            }
        }
    }
}
