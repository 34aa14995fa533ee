/*
 * Defines marker attributes for a script's name and its colour. An abstract MonoBehaviour base has
 * two serialized fields tagged with those attributes, and the colour defaults to green.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class NMBColorAttribute : PropertyAttribute
    {
        public NMBColorAttribute()
        {

        }
    }

    public class NMBNameAttribute : PropertyAttribute
    {
        public NMBNameAttribute()
        {

        }
    }
}

[System.Serializable]
public abstract class NamedMonoBehaviour : MonoBehaviour
{
    [TelraNor.Inspector.NMBName]
    public string scriptName;
    [TelraNor.Inspector.NMBColor]
    public Color scriptNameColor = Color.green;

    protected NamedMonoBehaviour()
    {
        
    }
}
