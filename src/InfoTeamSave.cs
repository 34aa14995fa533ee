/*
 * Stores a named four-slot team with a Star value and an army id per slot.
 */
using UnityEngine;

[System.Serializable]
public class InfoTeamSave
{
    public string name;
    public int[] Star = new int[4];
    public int[] idArmy = new int[4] {-1, -1, -1, -1};

    /// <summary>
    /// Assigns the caller's arrays directly, so the instance shares them and the default -1 ids are
    /// discarded.
    /// </summary>
    public static InfoTeamSave Create(string name, int[] Star, int[] idArmy)
    {
        return new InfoTeamSave {name = name, Star = Star, idArmy = idArmy};
    }
}
