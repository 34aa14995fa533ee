/*
 * Shows tutorial hint dialogs. SettextAndImage logs a Facebook progress event, fills the hint and
 * tutorial texts from numbered localization keys, and either shows an illustration or hides the
 * hint text. OK clicks either pass control to the TutorialController's pointer hand or advance one
 * of three short scripted chains (earn more, daily reward, energy), counting clicks in countHt.
 * DestroyAll and HideImageBGCondition let other code remove or unblock the overlay.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

using UnityEngine.SceneManagement;

public class TutorialText : MonoBehaviour {
    public Text textHT, textTutorial;
    public Image ImageSweatDream,ImageBGCondition;
    /// <summary>
    /// HideText is the hint panel and Condition the follow-up overlay. The _Object, _windowStage
    /// and _main references are null-checked before use.
    /// </summary>
    public GameObject HideText, Condition, _Object, _windowStage, _main;
    public Sprite[] SpriteSweatDream;
    public Button btnOk, btnBg;
    private IEnumerator coroutine;
    private int idText;
    private int countHt;

    /// <summary>
    /// Each call logs one Tut_Progress event with content id indexTut_&lt;id&gt;, calls made from
    /// the OnclickOk chains included. Example: id 4 fills textHT from Tutorial/Tutorial_7 and
    /// textTutorial from Tutorial/Tutorial_9. Ids without a case, such as 23–29, and id 43 leave
    /// both texts unchanged.
    /// </summary>
    public void SettextAndImage(int _idText, int idSweat)
    {
        
        idText = _idText;
        Dictionary<string, object> tutorialParams = new Dictionary<string, object>();
        tutorialParams["fb_content_id"] = "indexTut_" + idText;

        FB.LogAppEvent(
            "Tut_Progress",
            parameters: tutorialParams
        );

        switch (idText)
        {
            case 0:
                SettextI2(textHT, 2);
                SettextI2(textTutorial, 3);
                break;
            case 1:
                SettextI2(textTutorial, 4);
                break;
            case 2:
                SettextI2(textTutorial, 5);
                break;
            case 3:
                SettextI2(textTutorial, 6);
                break;
            case 4:
                SettextI2(textHT, 7);
                SettextI2(textTutorial, 9);
                break;
            case 5:
                SettextI2(textHT, 8);
                SettextI2(textTutorial, 20);
                break;
            case 6:
                SettextI2(textTutorial, 21);
                SettextI2(textHT, 10);
                break;
            case 7:
                SettextI2(textTutorial, 22);
                break;
            case 8:
                SettextI2(textTutorial, 23);
                break;
            case 9:
                SettextI2(textTutorial, 24);
                break;

            case 10:
                SettextI2(textTutorial, 25);
                SettextI2(textHT, 14);
                break;
            case 11:
                SettextI2(textTutorial, 26);
                break;
            case 12:
                SettextI2(textTutorial, 27);
                break;

            case 13:
                SettextI2(textTutorial, 28);
                SettextI2(textHT, 12);
                break;
            case 14:
                SettextI2(textTutorial, 29);
                SettextI2(textHT, 17);
                break;
            case 15:
                SettextI2(textTutorial, 30);
                break;
            case 16:
                SettextI2(textTutorial, 31);
                SettextI2(textHT, 18);
                break;
            case 17:
                SettextI2(textTutorial, 32);
                SettextI2(textHT, 13);
                break;
            case 18:
                SettextI2(textTutorial, 33);
                break;
            case 19:
                SettextI2(textTutorial, 34);
                break;
            //tut Summon
            case 20:
                SettextI2(textTutorial, 26);
                SettextI2(textHT, 16);
                break;
            case 21:
                SettextI2(textTutorial, 19);
                break;
            case 22:
                SettextI2(textTutorial, 48);
                SettextI2(textHT, 11);
                break;
            case 30:
                SettextI2(textHT, 35);
                break;
            case 31:
                SettextI2(textHT, 36);
                break;
            case 32:
                SettextI2(textHT, 37);
                break;
            case 33:
                SettextI2(textHT, 38);
                break;
            case 34:
                SettextI2(textHT, 39);
                break;
            case 35:
                SettextI2(textHT, 40);
                break;
            case 36:
                SettextI2(textHT, 41);
                break;
            case 37:
                SettextI2(textHT, 42);
                break;
            case 38:
                SettextI2(textHT, 43);
                break;
            case 39:
                SettextI2(textHT, 44);
                break;
            case 40:
                SettextI2(textHT, 45);
                break;
            case 41:
                SettextI2(textHT, 46);
                break;

            case 42:
                SettextI2(textHT, 47);
                break;

            case 43:
                break;

            case 44:
                SettextI2(textHT, 49);
                SettextI2(textTutorial, 50);
                break;
            case 45:
                SettextI2(textTutorial, 51);
                break;
        }

        // A non-negative idSweat shows that illustration and hides the Condition overlay; -1 hides
        // the hint text instead.
        if (idSweat != -1)
        {
            Condition.SetActive(false);
            ImageSweatDream.gameObject.SetActive(true);
            ImageSweatDream.sprite = SpriteSweatDream[idSweat];
            ImageSweatDream.SetNativeSize();
        }
        else
        {
            HideText.SetActive(false);          
        }
    }    

    public void ClickBG()
    {
        FinishText();
    }

    /// <summary>
    /// Ids below 30 and from 43 up are single hints: OK swaps to the Condition overlay and shows
    /// the pointer hand when a controller is set. Ids 30–42 run chains whose follow-up ids stay
    /// inside the opener's range.
    /// </summary>
    public void OnclickOk()
    {
        ImageSweatDream.gameObject.SetActive(false);
        if (idText < 30 || idText >= 43)
        {
            Condition.SetActive(true);
            HideText.SetActive(false);
            if (_Object != null)
            {
                _Object.GetComponent<TutorialController>().ShowHand();


            }
        }else if (idText < 34) //Earn More Woor
        {
            switch (countHt)
            {
                case 0:
                    SettextAndImage(31, 0);
                    break;
                case 1:
                    SettextAndImage(32, 0);
                    break;
                case 2:
                    SettextAndImage(33, 0);
                    break;
                case 3:
                    GameManager.indexLoading = (ObscuredInt)0;
                    SceneManager.LoadScene("Loading");
                    break;
            }
            countHt++;
        }
        else if (idText < 38) //DailyReward
        {
            switch (countHt)
            {
                case 0:
                    SettextAndImage(35, 0);
                    break;
                case 1:
                    SettextAndImage(36, 0);
                    break;
                case 2:
                    SettextAndImage(37, 0);
                    break;
                case 3:
                    // The daily reward counter and completion flag are set only when _main is
                    // present, but the dialog is destroyed either way.
                    if (_main != null)
                    {
                        _main.GetComponent<MainController>().OnclickDailyReward();
                        GameManager.countDailyReward = (ObscuredInt)1;
                        TutorialController.isCompleteTut = true;
                    }
                    Destroy(gameObject);
                    break;
            }
            countHt++;
        }
        else //ENERGY REWARD
        {
            switch (countHt)
            {
                case 0:
                    SettextAndImage(39, 0);
                    break;
                case 1:
                    SettextAndImage(40, 0);
                    break;
                case 2:
                    if(_windowStage != null)
                    {
                        _windowStage.GetComponent<WindowStageController>().EnergyComeBack();
                    }
                    SettextAndImage(41, 0);
                    break;
                case 3:
                    SettextAndImage(42, 2);
                    break;
                case 4:
                    // The final step starts the stage tutorial and leaves this dialog in place.
                    if (_windowStage != null)
                    {
                        _windowStage.GetComponent<WindowStageController>().PotionEnergyComeBack();
                        _windowStage.GetComponent<WindowStageController>().TutorialStart();
                    }
                 
                    break;

            }
            countHt++;
        }
    }

    private void FinishText()
    {
    }

    /// <summary>
    /// Removes the hint and overlay objects together with this dialog.
    /// </summary>
    public void DestroyAll()
    {
        Destroy(HideText);
        Destroy(Condition);
        Destroy(gameObject);
    }

    /// <summary>
    /// Lets clicks pass through the condition background image.
    /// </summary>
    public void HideImageBGCondition()
    {
        ImageBGCondition.raycastTarget = false;
    }

    /// <summary>
    /// Builds the key as Tutorial/Tutorial_&lt;number&gt;.
    /// </summary>
    public void SettextI2(Text _text,int numberTut)
    {
        _text.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_" + numberTut);
    }
}
