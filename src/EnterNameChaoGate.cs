/*
 * Name-entry popup that pops in with a scale tween. It accepts a name of 4 to 16 characters that
 * contains none of the listed symbols, stores it as the global user name and passes it to
 * whichever owner is set: the Chaos Gate when typeEnterName is 0, otherwise the character info
 * screen, otherwise the arena. Rejected input shows a localized notice, and after any non-empty
 * attempt the field is cleared.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class EnterNameChaoGate : MonoBehaviour
{
    public ChaoGateController _chaoGate;
    public InfoCharacterController _InfoChar;
    public ArenaController _arenaCon;
    public GameObject Board;
    public Text texhMeshName;
    public int typeEnterName;
    char[] delimiters = new char[] { '[', ']', '{', '}', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '+', '_', '=', '<', '>', '?', '`', '~', ':', ';', ',', '.', '/', '|', '"', '\'', '\\' };
    void Start()
    {
        Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Board.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
    }

    public void OnClose()
    {
        Destroy(this.gameObject);
    }

    public void OnclickAccept()
    {
        if (texhMeshName.text != string.Empty)
        {
            // The length must be greater than 3 and at most 16. For example, "Abc" is rejected,
            // while "Abcd" and a 16-character name are accepted.
            if (texhMeshName.text.Length > 3 && texhMeshName.text.Length <= 16)
            {
                bool getCondition = false;
                if (texhMeshName.text.IndexOfAny(delimiters) >= 0)
                {
                    getCondition = true;
                }
                if (getCondition)
                {
                    AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_textSpecial"), 0, 0, transform);
                }
                else
                {
                    GameManager.userName = texhMeshName.text;
                    // Only the first owner that matches is called. If typeEnterName is not 0, a
                    // linked Chaos Gate is skipped.
                    if (typeEnterName == 0 && _chaoGate != null)
                    {
                        _chaoGate.Send(texhMeshName.text);
                    }
                    else if (_InfoChar != null)
                    {
                        _InfoChar.AcceptName(texhMeshName.text);
                    }else if (_arenaCon != null)
                    {
                        _arenaCon.Send(texhMeshName.text);

                    }
                    // Destroy takes effect at the end of the frame, so the field is still cleared
                    // below.
                    Destroy(this.gameObject);
                }
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_textError"), 0, 0, transform);
            }
            texhMeshName.text = string.Empty;
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_nothingText"), 0, 0, transform);
        }
        
    }
}
