/*
 * Holds, on a pet prefab, the item data that PetManager hands to the pet's current master.
 */
using Framework.Item;
using UnityEngine;

namespace Framework.Pet
{
    public class PetBuffData : MonoBehaviour
    {
        public ItemData PetItemData;
    }
}
