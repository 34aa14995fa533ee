/*
 * Asset that pairs an item id with the prefab spawned for it, and ItemManager loads these from the
 * Relics resources folder.
 */
using UnityEngine;

namespace Framework.Item
{
    [CreateAssetMenu(fileName = "ItemData", menuName = "Item")]
    public class ItemData : ScriptableObject
    {
        [SerializeField]
        private int _id;
        public int Id
        {
            get { return _id; }
        }

        [SerializeField]
        private GameObject _prefab;
        public GameObject Prefab
        {
            get { return _prefab; }
        }
    }
}
