/*
 * Holds one army unit's descriptive and stat values as settable properties. A new instance starts
 * at 0, 0f and a null name until callers set them.
 */
using UnityEngine;

public class InfoArmy
{
    public InfoArmy()
    {
    }
    public int id { get; set; }
    public int idArmy { get; set; }
    public int idClass { get; set; }
    public int star { get; set; }
    public float time { get; set; }
    public int cost { get; set; }
    public int level { get; set; }
    public string name { get; set; }
    public int attack { get; set; }
    public int defence { get; set; }
    public float hp { get; set; }
    public int speed { get; set; }
}
