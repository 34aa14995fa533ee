/*
 * A mission record whose numeric fields are anti-cheat ObscuredInt values, which the library keeps
 * masked in memory, along with a plain string for the icon name.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class DataMission
{
    public ObscuredInt id { get; set; }
    public ObscuredInt star { get; set; }
    public ObscuredInt type { get; set; }
    public ObscuredInt type2 { get; set; }
    public ObscuredInt idbonus { get; set; }
    public ObscuredInt bonus { get; set; }
    public ObscuredInt maxprogress { get; set; }
    public string nameicon { get; set; }

    /// <summary>
    /// Copies each argument into the property of the same meaning, though the parameter names use
    /// camel case (idBonus, maxProgress, nameIcon) and the properties do not.
    /// </summary>
    public DataMission(ObscuredInt id, ObscuredInt star, ObscuredInt type, ObscuredInt type2, ObscuredInt idBonus, ObscuredInt bonus,
        ObscuredInt maxProgress, string nameIcon)
    {
        this.id = id;
        this.star = star;
        this.type = type;
        this.type2 = type2;
        this.idbonus = idBonus;
        this.bonus = bonus;
        maxprogress = maxProgress;
        nameicon = nameIcon;
    }
}
