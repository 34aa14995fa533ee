/*
 * Fills one item slot from an ItemController, loading its icon by name and picking background and
 * frame sprites by colour; ShowInfo opens that item's info dialog and needs SetData to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDropShowWin : MonoBehaviour
{
    public Image ImageItem;

    //Image bg
    public Image imageBg;

    //Image frame
    public Image ImageFrame;

    //Frame spirite
    public Sprite[] spriteFrame;

    //bg spirite
    public Sprite[] spriteBg;
    private ItemController _ItemNow;
    public void SetData(ItemController _Item)
    {
        _ItemNow = _Item;

        Sprite img = Resources.Load<Sprite>("ImageItem/" + _Item.nameImage);
        ImageItem.sprite = img;
        ImageItem.SetNativeSize();

        // The index is colour + 1, so colour 0 uses element 1, and both sprite arrays need at
        // least colour + 2 entries.
        imageBg.sprite = spriteBg[_Item.colour + 1];
        imageBg.SetNativeSize();

        ImageFrame.sprite = spriteFrame[_Item.colour + 1];
        ImageFrame.SetNativeSize();
    }

    public void ShowInfo()
    {
        GameObject go = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, this.transform.root);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(200,0);
        go.GetComponent<DialogInfoMaterial>().ShowDialogItemShow(_ItemNow.nameImage, 0, false);
    }
}
