/*
 * Singleton that spawns item prefabs under actors, tracks every live item, runs Execute on each
 * one every frame and despawns items on removal. Adding an item does not call Begin. Begin runs
 * for all of an actor's items when a "dai" message names that actor.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Util;
using Framework.Character;
using TelraNor.EventSystem;

namespace Framework.Item
{
    public class ItemManager : SingletonMonoBehaviour<ItemManager>
    {
        [SerializeField]
        private ItemData[] _itemData;
        private List<BaseItem> _items;

        protected override void Awake()
        {
            base.Awake();

            // Loading replaces any array set in the inspector. The integer AddItem indexes this
            // array, so that id is a position in it, not ItemData.Id.
            _itemData = Resources.LoadAll<ItemData>("Relics");
            _items = new List<BaseItem>(_itemData.Length);

            Messenger.AddListener<Actor>("dai", OnAttributeInitialized);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<Actor>("dai", OnAttributeInitialized);
        }

        private void OnAttributeInitialized(Actor actor)
        {
            for(int i = 0; i < _items.Count; i++)
            {
                BaseItem item = _items[i];
                if(item.Actor == actor)
                {
                    item.Begin();
                }
            }
        }

        public void AddItem(Actor actor, ItemData itemData)
        {
            BaseItem item = PoolFactory.Spawn<BaseItem>(itemData.Prefab, actor.CachedTransform);
            item.Actor = actor;
            item.Id = itemData.Id;

            _items.Add(item);
        }

        public void AddItem(Actor actor, int id)
        {
            // Ids outside the loaded array are ignored, for example id 5 when five assets are
            // loaded.
            if (id < 0 || id >= _itemData.Length)
            {
                return;
            }

            BaseItem item = PoolFactory.Spawn<BaseItem>(_itemData[id].Prefab, actor.CachedTransform);
            item.Actor = actor;
            item.Id = id;

            _items.Add(item);
        }

        public void RemoveItem(Actor actor, int id)
        {
            if (id < 0 || id >= _itemData.Length)
            {
                return;
            }

            // The scan runs backward and breaks at the first match, so only the newest matching
            // item for this actor and id is ended and despawned.
            for (int i = _items.Count - 1; i >= 0; i-- )
            {
                BaseItem bi = _items[i];
                if (bi.Id == id && bi.Actor == actor)
                {
                    bi.End();
                    PoolFactory.Despawn(bi.gameObject);
                    _items.RemoveAt(i);
                    break;
                }
            }
        }

        private void Update()
        {
            for (int i = 0; i < _items.Count; i++)
                _items[i].Execute();
        }
    }
}
