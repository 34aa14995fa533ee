/*
 * Shows one bag item in the enhancement grid and copies its id, colour, type and levelID into
 * public fields that EnhanceController's comparer sorts by. A click reports the item and this icon
 * back to EnhanceController, and SetInfoAgain redraws only the level label after an upgrade.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ItemEnhance : MonoBehaviour {
    public int ItemID;
    public int colorItem;
    public int levelID;
    public int typeOfItem;
    public EnhanceController _EnhanceCon;
    ItemController _Items;
    public Image ImgItem;
    public Image bgItem;
    public Image FrameItem;
    public Text textLevel;
    public Text textLevelAwaken;
    public void SetInfo(ItemController _item)
    {
        _Items = _item;
        ItemID = (int)_Items.ItemID;
        colorItem = (int)_Items.colour;
        typeOfItem = (int)_Items.type;
        levelID = (int)_Items.levelID;
        SetLevel();
        SetImage();
        // Potions and materials never show an awaken label.
        if (typeOfItem != (int)ItemController.TypeItem.Potion && typeOfItem != (int)ItemController.TypeItem.Material)
            SetAwaken();
    }
    void SetAwaken()
    {
        if (_Items.levelAwaken > 0)
        {
            textLevelAwaken.gameObject.SetActive(true);
            textLevelAwaken.text = _Items.levelAwaken.ToString();
        }
        else
        {
            textLevelAwaken.gameObject.SetActive(false);
        }
    }
    void SetLevel()
    {
        // Level 0 shows an empty label rather than 0.
        if (_Items.levelItem > 0)
        {
            textLevel.text = _Items.levelItem.ToString();
        }
        else
        {
            textLevel.text = string.Empty;
        }
    }
    public void SetInfoAgain()
    {
        SetLevel();
    }
    void SetImage()
    {
        Sprite a = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);

        ImgItem.sprite = a;
        ImgItem.SetNativeSize();
        // Sprite arrays are offset by one from the colour value, as in the craft icon.
        bgItem.sprite = _EnhanceCon._systemCraftAndUpgrade.SpriteBg[(int)_Items.colour + 1];
        bgItem.SetNativeSize();
        FrameItem.sprite = _EnhanceCon._systemCraftAndUpgrade.SpriteFrame[(int)_Items.colour + 1];
        FrameItem.SetNativeSize();
    }
    public void OnclickMySelf()
    {
        _EnhanceCon.SetInfomationItem(_Items, gameObject);
    }
}
