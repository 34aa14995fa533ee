/*
 * Shows one hero slot. On Start it loads the hero record for idHr and lights stars by the hero's
 * quality. A hero whose GameManager.levelHero entry is above zero gets an active button; otherwise
 * the portrait is greyed and the button disabled. The check methods below change only heroes above
 * level zero.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class BoxHeroController : MonoBehaviour
{
    public int idHr;
    public Image ImageHero;

    private HeroInfo heroInfo;

    public Material _Gray;

    public Button BtnClick;

    public GameObject[] stars;
    void Start()
    {
        SetBoxHero();
    }

    public SystemHeroController _systemHero;
    public void SetBoxHero()
    {
        heroInfo = DataController.GetHeroByID(idHr);
        for (int i = 0; i < stars.Length; i++)
        {
            // Quality counts from zero, so quality 2 lights stars 0 to 2. Stars past the array's
            // end are never shown.
            if (i < (int)heroInfo.quality + 1)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        // A level of zero or less applies the _Gray material and disables the button. A null
        // material restores the image's default look.
        if ((int)GameManager.levelHero[idHr] > 0)
        {
            ImageHero.material = null;
            BtnClick.interactable = true;
        }
        else
        {
            ImageHero.material = _Gray;
            BtnClick.interactable = false;
        }
    }

    public void checkCloseBtn()
    {
        if ((int)GameManager.levelHero[idHr] > 0)
        {
            BtnClick.interactable = false;
        }
    }

    public void checkOpenBtn()
    {
        if ((int)GameManager.levelHero[idHr] > 0)
        {
            BtnClick.interactable = true;
        }
    }

    public void checkCloseRaycastImg()
    {
        if ((int)GameManager.levelHero[idHr] > 0)
        {
            BtnClick.GetComponent<Image>().raycastTarget = false;
        }
    }

    public void checkOpenRaycastImg()
    {
        if ((int)GameManager.levelHero[idHr] > 0)
        {
            BtnClick.GetComponent<Image>().raycastTarget = true;
        }
    }
}
