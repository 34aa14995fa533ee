/*
 * Shows a material icon loaded from Resources by type, optionally with a count, and converts that
 * type into a material id that ShowInfo hands to the info dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialDropShowWin : MonoBehaviour
{
    public int type;
    public Image ImageItem;

    //text Number
    public Text textNumber;

    public int _idMat;
    public void SetDataMaterialDrop(int _type, int _number)
    {


        type = _type;
        SetIdmat(_type);
        Sprite img = Resources.Load<Sprite>("ImageMaterial/Material" + _type);
        ImageItem.sprite = img;
        ImageItem.SetNativeSize();

        textNumber.text = _number.ToString();
    }

    /// <summary>
    /// Sets only the icon and the id; the public type field and the count text keep whatever values
    /// they had before.
    /// </summary>
    public void SetDataMaterialDropStage(int _type)
    {
        SetIdmat(_type);
        Sprite img = Resources.Load<Sprite>("ImageMaterial/Material" + _type);
        ImageItem.sprite = img;
        ImageItem.SetNativeSize();
    }

    /// <summary>
    /// Maps type ranges to ids: below 100 adds 200 (50 gives 250), 100 to 999 and 3000 upward are
    /// kept as they are, 1000 to 1999 subtract 997 (1005 gives 8), and every type from 2000 to 2999
    /// gives 9.
    /// </summary>
    private void SetIdmat(int _type)
    {
        if (_type < 100)
        {
            _idMat = _type + 200;
        }
        else if (_type < 1000)
        {
            _idMat = _type;
        }
        else if (_type < 2000)
        {
            _idMat = _type + 3 - 1000;
        }
        else if (_type >= 3000)
        {
            _idMat = _type;
        }
        else
        {
            _idMat = 9;
        }
    }

    public void ShowInfo()
    {
        GameObject go = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, this.transform.root);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        go.GetComponent<DialogInfoMaterial>().ShowDialog(_idMat, 0, false);
    }
}
