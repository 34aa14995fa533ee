/*
 * Confirms spending energy bottles on a hero. Start caps the bottle count at what the player owns.
 * OK spends the bottles, adds three energy per bottle to the hero's energy, clamps
 * the result to a level-based maximum, and refreshes the stage window. Both buttons shrink the
 * board and then destroy the dialog.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class NotificeEnergy : MonoBehaviour
{
    public GameObject Board;
    public HeroInfo _hrInfo;
    public HeroStat _hrStat;
    public int idHr;
    public int numberBottle;
    public Text textNumberUse;
    public Text textEnergy;
    public Text textTotalEnergy;
    public WindowStageController windowStageCon;

    /// <summary>
    /// Bottles actually used: the lesser of numberBottle and GameManager.totalEnergy, so 5
    /// requested with 3 owned gives 3.
    /// </summary>
    private int numberBottleTrust;

    private void Start()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "openDialog", null, false);
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
        if (GameManager.totalEnergy >= numberBottle)
        {
            numberBottleTrust = numberBottle;
        }
        else
        {
            numberBottleTrust = GameManager.totalEnergy;
        }
        SetText();
    }

    private void SetText()
    {
        textNumberUse.text = numberBottleTrust.ToString();
        textEnergy.text = ScriptLocalization.Get("UIText/txt_AUI_NotificeEnergy2") + " " + GameManager.nameAllheroes[idHr];
        textTotalEnergy.text = ScriptLocalization.Get("UIText/txt_AUI_YouHave") + ": <color=#FF9600>" + GameManager.totalEnergy + "</color>";
    }

    public void OnclickOK()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "eatEnergy", null, false);
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "closeDialog", null, false);
        GameManager.totalEnergy -= numberBottleTrust;
        // Reports the number of bottles spent to mission 3.
        EventManager.TriggerEvent("MissionEvent", 3, numberBottleTrust);
        // With energy 4 and 3 bottles this gives 13; with curEnergy 10 and iEnergy 2 at hero level 4 the
        // cap is 10 + 2 × 3 = 16, so 5 bottles give 16.
        _hrInfo.energy = _hrInfo.energy + numberBottleTrust * 3;
        if (_hrInfo.energy > _hrStat.curEnergy + _hrStat.iEnergy * (GameManager.levelHero[idHr] - 1))
        {
            _hrInfo.energy = _hrStat.curEnergy + _hrStat.iEnergy * (GameManager.levelHero[idHr] - 1);
        }
        windowStageCon.SetTextEnergyHero();
        Board.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    public void OnclickNo()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "closeDialog", null, false);
        Board.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    private void DestroyObject()
    {
        Destroy(gameObject);
    }
}
