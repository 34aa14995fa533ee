/*
 * Language picker dialog. It opens with a scale-up tween and highlights the button for
 * GameManager.languageSave. On a pick it stores the new language string and refreshes the settings
 * dialog that opened it. Closing plays a sound, shrinks the board, then restores Time.timeScale to
 * 1 and destroys the object.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SystemLanguageController : MonoBehaviour
{
    public int type;
    public Transform board;
    public Sprite selectLanguage, normalLanguage;
    public Image[] btnLanguage;
    public SystemSettingController dialogSetting;
    /// <summary>
    /// Language names in button order. The index passed to OnclickPickLanguage, the branches in
    /// SetPickLanguage and the order of btnLanguage must all agree.
    /// </summary>
    string[] LangTxt = new string[]
    {
        UnityEngine.SystemLanguage.English.ToString(),
        UnityEngine.SystemLanguage.Vietnamese.ToString(),
        UnityEngine.SystemLanguage.Portuguese.ToString(),
        UnityEngine.SystemLanguage.Korean.ToString(),
        UnityEngine.SystemLanguage.Chinese.ToString(),
        UnityEngine.SystemLanguage.Russian.ToString(),
        UnityEngine.SystemLanguage.Thai.ToString(),
        UnityEngine.SystemLanguage.Spanish.ToString(),
        UnityEngine.SystemLanguage.Indonesian.ToString(),
        UnityEngine.SystemLanguage.German.ToString()
    };
    private void Start()
    {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // SetUpdate(true) runs the tween on unscaled time, so it still plays when Time.timeScale
        // is 0.
        board.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
        SetPickLanguage();
    }
    /// <summary>
    /// Maps the saved string back to a button index. An unknown or empty value highlights English
    /// without changing the saved value. Refresh then re-syncs the settings dialog, so
    /// dialogSetting must be assigned before Start runs.
    /// </summary>
    void SetPickLanguage()
    {
        if (GameManager.languageSave == UnityEngine.SystemLanguage.English.ToString())
        {
            SetActiveLanguage(0);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Vietnamese.ToString())
        {
            SetActiveLanguage(1);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Portuguese.ToString())
        {
            SetActiveLanguage(2);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Korean.ToString())
        {
            SetActiveLanguage(3);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Chinese.ToString())
        {
            SetActiveLanguage(4);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Russian.ToString())
        {
            SetActiveLanguage(5);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Thai.ToString())
        {
            SetActiveLanguage(6);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Spanish.ToString())
        {
            SetActiveLanguage(7);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.Indonesian.ToString())
        {
            SetActiveLanguage(8);
        }
        else if (GameManager.languageSave == UnityEngine.SystemLanguage.German.ToString())
        {
            SetActiveLanguage(9);
        }
        else
        {
            SetActiveLanguage(0);
        }
        dialogSetting.Refresh();
    }
    /// <summary>
    /// Gives the selected sprite to the button at langIndex and the normal sprite to all others, so
    /// exactly one is highlighted when langIndex is in range.
    /// </summary>
    void SetActiveLanguage(int langIndex)
    {
        for (int i = 0; i < btnLanguage.Length; i++)
        {
            if (i == langIndex)
            {
                btnLanguage[i].sprite = selectLanguage;
            }
            else
            {
                btnLanguage[i].sprite = normalLanguage;
            }
        }
    }
    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", variationName: "closeDialog");
        board.DOScale(0.1f, 0.5f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(DestroyGOBJ);
    }
    /// <summary>
    /// Runs from the close tween's OnComplete and restores normal time before destroying the
    /// dialog.
    /// </summary>
    void DestroyGOBJ()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
    /// <summary>
    /// idLan must be a valid LangTxt index, 0 to 9.
    /// </summary>
    public void OnclickPickLanguage(int idLan)
    {
        GameManager.languageSave = LangTxt[idLan];
        SetPickLanguage();
    }
}
