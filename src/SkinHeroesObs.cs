/*
 * Plain-int mirror of SkinHeroes' four fields, used by its conversions.
 */
using UnityEngine;
using System;

[Serializable]
public class SkinHeroesObs
{
    public int skinID;
    public int unlock;
    public int heroID;
    public int type;
}
