/*
 * Shows a material icon and its count, and can open its info dialog. SetInfo stores the id and
 * shows "x" plus the count, or a blank label for zero. ShowInfoItem spawns DialogInfo under the
 * root transform with that id.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconMaterial : MonoBehaviour
{
    public Text _countTxt;
    public int _id;
    public bool _clickable;
    public void SetInfo(int id, int _count, bool clickable)
    {
        if (_count == 0)
        {
            _countTxt.text = string.Empty;
        }
        else
        {
            _countTxt.text = "x" + _count;
        }

        GetComponent<Button>().interactable = clickable;
        _id = id;
    }
    public void ShowInfoItem()
    {
        GameObject _itemShowInfo = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform.root);
        _itemShowInfo.GetComponent<DialogInfoMaterial>().ShowDialog(_id, 0, false);
    }

    private void Update()
    {

    }


}
