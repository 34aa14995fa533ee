/*
 * Holds the energy cost of a stage for each difficulty tier (base, Hard, Hell). The constructor
 * copies all values unchanged, and no relation between Id and index is enforced here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

public class StageData
{
    public int Id { get; set; }
    public int index { get; set; }
    public int energy { get; set; }
    public int energyHard { get; set; }
    public int energyHell { get; set; }
    public StageData(int Id, int index, int energy, int energyHard, int energyHell)
    {
        this.Id = Id;
        this.index = index;
        this.energy = energy;
        this.energyHard = energyHard;
        this.energyHell = energyHell;
    }
}
