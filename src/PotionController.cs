/*
 * A MonoBehaviour that only carries an item id, type, number and list position, which the static
 * Create factory fills in.
 */
using UnityEngine;

[System.Serializable]
public class PotionController : MonoBehaviour {

    public int ItemID;
    public int type;
    public int number;
    public int posList;

    public static PotionController Create(int ItemID, int type, int number, int posList)
    {
        return new PotionController
        {
            ItemID = ItemID,
            type = type,
            number = number,
            posList = posList
        };
    }
}
