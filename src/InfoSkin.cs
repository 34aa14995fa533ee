/*
 * Holds a skin record as four ObscuredInt fields. Create takes them as ObscuredInt arguments and
 * copies each into a new Serializable instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
[System.Serializable]
public class InfoSkin
{
    public ObscuredInt skinID;
    public ObscuredInt type;
    public ObscuredInt heroID;
    public ObscuredInt pricesell;

    public static InfoSkin Create(ObscuredInt skinID,ObscuredInt type,ObscuredInt heroID, ObscuredInt pricesell) {

        return new InfoSkin
        {
            skinID = skinID,
            type = type,
            heroID = heroID,
            pricesell = pricesell
        };
    }
}
