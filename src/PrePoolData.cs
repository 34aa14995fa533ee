/*
 * Serializable inspector entry pairing a prefab with how many instances of it to pre-warm.
 */
using UnityEngine;
using System;

[Serializable]
public class PrePoolData {
    #region Fields

    public GameObject Prefab;

    public int Size;

    #endregion // Fields
}
