/*
 * Handles a dropped item. It picks the item type from the tutorial state and a level tier from the
 * current stage, then looks up that item's data and sprite. Start must call GetTypeRandom before
 * GetLevelIDRandom, because the level range depends on typesItemDrop. Once the tutorial is
 * complete, Start adds the item to the bag straight away. Otherwise AddItemToList(1) adds it and
 * also plays the pickup sound and removes the drop.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ItemDrop : MonoBehaviour
{
    public SpriteRenderer ImageItemDrop;
    public GameObject Shadow;
    public int typesItemDrop;
    int levelID;
    public int idColor;
    int countI;
    ItemController itemGet;
    public SetDataItemsInGame _SetIt;

    /// <summary>
    /// A value of -1 means no hero; only type 0 drops receive a hero id from 0 to 3.
    /// </summary>
    int heroID = -1;

    // Start is called before the first frame update
    void Start()
    {
        GetTypeRandom();

        GetLevelIDRandom();

        itemGet = DataController.GetInfoItemBytype(typesItemDrop, levelID, idColor,heroID);
        Sprite sprite = Resources.Load<Sprite>("ImageItem/" + itemGet.nameImage);
        ImageItemDrop.sprite = sprite;

        if (GameManager.Tutorial == GameManager.typeTutorial.completeT)
        {
            AddItemToList(0);
        }
    }

    void GetLevelIDRandom()
    {
        // Stages are grouped in bands of 12. Type 0 gets one fixed level per band, from 0 to 5.
        // Other types pick one of two levels: at stage 30, Random.Range(3, 5) gives 3 or 4,
        // because the integer upper bound is exclusive.
        if (GameManager.stage < 12)
        {
            levelID = 0;
        }
        else if (GameManager.stage < 24)
        {
            if (typesItemDrop == 0)
            {
                levelID = 1;
            }
            else
            {
                levelID = Random.Range(1, 3);
            }
        }
        else if (GameManager.stage < 36)
        {
            if (typesItemDrop == 0)
            {
                levelID = 2;
            }
            else
            {
                levelID = Random.Range(3, 5);
            }

        }
        else if (GameManager.stage < 48)
        {
            if (typesItemDrop == 0)
            {
                levelID = 3;
            }
            else
            {
                levelID = Random.Range(5, 7);
            }
        }
        else if (GameManager.stage < 60)
        {
            if (typesItemDrop == 0)
            {
                levelID = 4;
            }
            else
            {
                levelID = Random.Range(7, 9);
            }

        }
        else
        {
            if (typesItemDrop == 0)
            {
                levelID = 5;
            }
            else
            {
                levelID = Random.Range(9, 11);
            }
        }

       
    }

    void GetTypeRandom()
    {
        if (GameManager.Tutorial != GameManager.typeTutorial.completeT && GameManager.Tutorial != GameManager.typeTutorial.equipment)
        {
            // The integer roll yields 2 to 8, and a roll of 2 becomes type 0. So types 0 and 3 to
            // 8 are equally likely, and 1 or 2 never occur.
            int _random = Random.Range(2, 9);
            if (_random == 2)
            {
                _random = 0;
            }
            typesItemDrop = _random;

            if (typesItemDrop == 0)
            {
                heroID = Random.Range(0, 4);
            }
        }
        else if (GameManager.Tutorial == GameManager.typeTutorial.completeT)
        {
            // After the tutorial is complete, every drop is type 8.
            typesItemDrop = 8;
        }else if(GameManager.Tutorial == GameManager.typeTutorial.equipment)
        {
            // During the equipment tutorial, every drop is type 0 with a random hero.
            typesItemDrop = 0;
            if (typesItemDrop == 0)
            {
                heroID = Random.Range(0, 4);
            }
        }
    }
    public void AddItemToList(int type)
    {
        // Only bag entries whose isUse is -1 are counted, and only that count is compared with
        // totalSlotBag.
        countI = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                countI++;
            }
        }
        if (countI < GameManager.totalSlotBag)
        {
            // Stats are rolled into _SetIt first, because the Create call below reads every main
            // and sub stat from it.
            _SetIt.RandomStatItem(itemGet);
            // The call passes the current GameManager.countList, which is incremented after the
            // add, and the current bag length before the add.
            ItemController item = ItemController.Create(
                      GameManager.countList, typesItemDrop, levelID, idColor, heroID
                      , 0, (int)itemGet.requied, -1, DataController.ItemBags.Count, itemGet.nameImage,
                      _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage,
                      _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit,
                      "0", "0", "0", "0", "0", "0", "0", "0",
                      itemGet.priceUp, itemGet.priceUpGem, (int)itemGet.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial,
                      "0", "0", 0, 0, 0,0);
            DataController.ItemBags.Add(item);
            // The item goes into both the bag and the list of dropped items to show.
            DataController.ItemDropShow.Add(item);
            GameManager.countList++;
            // Type 0, the automatic add from Start, keeps the drop object. Type 1 plays the sound
            // and destroys it.
            if (type == 1)
            {
                RunScale();
            }

        }
        else
        {
            // When the bag is full, nothing is added and the drop object stays in place.
            EventManager.TriggerEvent("NotificeItemsFull", null, null);
        }
    }
   
    public void RunScale()
    {
        MasterAudio.PlaySound("GamePlaySFX", 1f, null, 0, "GetItem");
        // The collider is disabled and the body made kinematic first, because Destroy only takes
        // effect at the end of the frame.
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = true;
        Destroy(gameObject);
    }
}
