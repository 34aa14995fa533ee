/*
 * Shows one craftable item as an icon. The item is resolved from the type, level, colour and hero
 * values set on the component, and a click hands it to the craft system.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCraft : MonoBehaviour
{
    public int typeItem;
    public int levelID;
    public int idColor;
    public int heroID;
    public Image ImgItem;
    public Image bgItem;
    public Image FrameItem;
    public SystemCraftItem _SystemCraft;
    ItemController _Items;

    public void SetInfo()
    {
        _Items = DataController.GetInfoItemBytype(typeItem, levelID, idColor, heroID);
        SetImage();
    }
    public void OnclickMyseft()
    {
        _SystemCraft.SetItemCraft(_Items, gameObject);
    }
    void SetImage()
    {
        Sprite a = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);

        ImgItem.sprite = a;
        ImgItem.SetNativeSize();
        // Background and frame sprite arrays are indexed by colour plus one, so colour 0 uses
        // entry 1.
        bgItem.sprite = _SystemCraft._systemCraftAndUpgrade.SpriteBg[(int)_Items.colour + 1];
        bgItem.SetNativeSize();
        FrameItem.sprite = _SystemCraft._systemCraftAndUpgrade.SpriteFrame[(int)_Items.colour + 1];
        FrameItem.SetNativeSize();
    }
}
