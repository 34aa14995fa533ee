/*
 * Singleton that finds objects by their MultiTag tags. The MultiTag array comes from the inspector
 * or the Load button, and the find methods fill it on first use when it is null. CompareTag
 * instead looks up object instance ids per tag in _tagDict.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TelraNor.Inspector;
using TelraNor.Util;

public class MultiTagManager : SingletonMonoBehaviour<MultiTagManager>
{
    /// <summary>
    /// Maps each tag to the instance ids of the objects that carry it. The indexer lookup means
    /// every tag passed to CompareTag needs an entry.
    /// </summary>
    Dictionary<string, HashSet<int>> _tagDict;

    [SerializeField]
    private MultiTag[] _multiTags;
    [SerializeField, Button("Load MultiTag Array", "LoadMultiTagArray", true)]
    private bool _button;

    #region Initialization

    protected override void Awake()
    {
        base.Awake();

        if (_multiTags != null)
        {
            LoadTags(_multiTags);
        }
    }

    private void LoadMultiTagArray()
    {
        _multiTags = FindObjectsOfType<MultiTag>();
    }

    private void LoadTags(MultiTag[] multiTags)
    {
    }

    #endregion

    #region Compare Tag
    /// <summary>
    /// Returns true only when the object is registered under each given tag, and an empty tag list
    /// returns true.
    /// </summary>
    public bool CompareTag(GameObject go, params string[] tags)
    {
        int instanceID = go.GetInstanceID();

        for(int i = 0; i < tags.Length; ++i)
        {
            bool flag = _tagDict[tags[i]].Contains(instanceID);
            if(!flag)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region Find
    /// <summary>
    /// Returns objects that have every given tag, possibly along with others. Entries whose objects
    /// were destroyed fail the null check and are skipped.
    /// </summary>
    public GameObject[] FindGameObjectsWithTags(params string[] tags)
    {
        if(_multiTags == null) LoadMultiTagArray();

        List<GameObject> list = new List<GameObject>(_multiTags.Length);
        foreach(MultiTag multitag in _multiTags)
        {
            if(multitag != null && multitag.Contains(tags))
            {
                list.Add(multitag.gameObject);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Also requires an equal tag count, so tags {a, b} match an object tagged {b, a} but not one
    /// tagged {a, b, c}.
    /// </summary>
    public GameObject[] FindGameObjectsWithOnlyTags(params string[] tags)
    {
        if(_multiTags == null) LoadMultiTagArray();

        List<GameObject> list = new List<GameObject>(_multiTags.Length);
        foreach(MultiTag multitag in _multiTags)
        {
            if(multitag != null && tags.Length == multitag.Tags.Length && multitag.Contains(tags))
            {
                list.Add(multitag.gameObject);
            }
        }
        
        return list.ToArray();
    }
    #endregion
}
