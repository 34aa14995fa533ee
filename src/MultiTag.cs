/*
 * Component that holds a list of tag strings for its object and tests whether all of a given set
 * of tags are present.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Inspector;

public class MultiTag : MonoBehaviour
{
    [SerializeField, TagList(true)]
    private string[] _tags;
    private HashSet<string> _hashTags;

    public string[] Tags => _tags;

    public bool Contains(string[] tags)
    {
        if (_hashTags == null)
            _hashTags = new HashSet<string>(_tags);
        return _hashTags.IsSupersetOf(tags);
    }
}
