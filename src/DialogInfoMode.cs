/*
 * Shows a title and body text in a dialog, and destroys the dialog's GameObject when it is closed.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogInfoMode : MonoBehaviour
{
    public Text _contentTxt, _titleTxt;
   
    public void SetContent(string _title,string _content) {
        _contentTxt.text = _content;
        _titleTxt.text = _title;
    }
    public void CloseDialog() {
        Destroy(gameObject);
    }
}
