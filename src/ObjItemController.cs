/*
 * Loads the named sprite from Resources/ImageItem into _ImgItem and resizes the image to the
 * sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

public class ObjItemController : MonoBehaviour
{
    public Image _ImgItem;
    public void ChangeImage(string _nameImgItem)
    {
        var newSprite = Resources.Load<Sprite>("ImageItem/" + _nameImgItem);
        _ImgItem.sprite = newSprite;
        _ImgItem.SetNativeSize();
    }
}
