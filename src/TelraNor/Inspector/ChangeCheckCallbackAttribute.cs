/*
 * A property attribute that stores a callback name. The name can be read through callback but is
 * set only by the constructor.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class ChangeCheckCallbackAttribute : PropertyAttribute
    {
        public ChangeCheckCallbackAttribute(string callbackName)
        {
            this.callback = callbackName;
        }

        public string callback
        {
            get;
            private set;
        }
    }
}
