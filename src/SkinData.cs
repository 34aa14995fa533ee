/*
 * Skin record whose four integer fields are ObscuredInt values, so they stay in the Anti-Cheat
 * Toolkit's protected in-memory form. The constructor copies them unchanged.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
[Serializable]
public class SkinData  {
    public ObscuredInt idskin { get; set; }
    public ObscuredInt type { get; set; }
    public ObscuredInt heroID { get; set; }
    public ObscuredInt priceSell { get; set; } // gá skin này được mua = vàng
    public SkinData  (ObscuredInt idskin, ObscuredInt type, ObscuredInt heroID, ObscuredInt priceSell)
    {
        this.idskin = idskin;
        this.type = type;
        this.heroID = heroID;
        this.priceSell = priceSell;
    }

}
