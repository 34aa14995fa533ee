/*
 * Runs the in-battle dialogue box. SettextTalking loads a localized line by id and places the
 * speaker's portrait and name on the left or right. Each OK click advances a scripted chain chosen
 * by the range the current line id falls in, with clicks counted in countHt. The last click hands
 * control back to the battle UI or loads the loading scene, and Skip jumps straight to that same
 * final action.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialTalking : MonoBehaviour {
    /// <summary>
    /// Id of the line on screen. Its range (below 7, 7–11, 12–26, 27–39) selects the chain that
    /// OnclickOk and OnclickSkip follow.
    /// </summary>
    private int idText;
    public Image ImageCharacterLeft, ImageCharacterRight;
    public GameObject bgNameRight, bgNameLeft;
    public Text textNameCharacterLeft, textNameCharacterRight, textTalking;
    public Button btnOk;
    private IEnumerator coroutine;
    public GameObject _UIGamePlay;
    /// <summary>
    /// Indexed by character id, in the same order as nameFollowId.
    /// </summary>
    public Sprite[] spriteCharacter;
    /// <summary>
    /// Name suffixes for the localization key UIText/txt_Character_&lt;name&gt;, indexed by
    /// character id 0–6; any id outside that range throws when indexed.
    /// </summary>
    private string[] nameFollowId = { "Knight", "Archer", "Tank", "Pet", "BossDesert", "Pet", "Witch" };

    /// <summary>
    /// OK clicks in the current chain. It is never reset, so each dialog instance runs one chain
    /// from its start.
    /// </summary>
    private int countHt;
    /// <summary>
    /// Stores typeText even when no case matches. In that case the previous text stays on screen,
    /// but the speaker is still updated.
    /// </summary>
    public void SettextTalking(int typeText,int idCharacter)
    {
        idText = typeText;
        // Ids 0–9 map to HT keys numbered one above the id, 10 and 11 to Tutorial_37 and
        // Tutorial_38, and 12–27 to HT keys one below the id (e.g. 12 gives HT_11).
        switch (idText)
        {
            case 0:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_1");
                break;
            case 1:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_2");
                break;
            case 2:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_3");
                break;
            case 3:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_4");
                break;
            case 4:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_5");
                break;
            case 5:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_6");
                break;
            case 6:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_7");
                break;
            case 7:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_8");
                break;
            case 8:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_9");
                break;
            case 9:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_10");
                break;
            case 10:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_37");
                break;
            case 11:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_38");
                break;
            case 12:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_11");
                break;
            case 13:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_12");
                break;
            case 14:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_13");
                break;
            case 15:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_14");
                break;
            case 16:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_15");
                break;
            case 17:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_16");
                break;
            case 18:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_17");
                break;
            case 19:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_18");
                break;
            case 20:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_19");
                break;
            case 21:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_20");
                break;
            case 22:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_21");
                break;
            case 23:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_22");
                break;
            case 24:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_23");
                break;
            case 25:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_24");
                break;
            case 26:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_25");
                break;
            case 27:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_26");
                break;
        }

        checkCharacter(idCharacter);
    }    
    
    /// <summary>
    /// Characters 4 and 6 speak from the right and all others from the left. The unused side's
    /// portrait and name panel are hidden, the sprite is resized to its native size, and the name
    /// is localized from nameFollowId.
    /// </summary>
    private void checkCharacter(int idCha)
    {
        bool checkRight = false;
        if (idCha ==4 || idCha == 6)
        {
            checkRight = true;
        }

        if (checkRight)
        {
            bgNameRight.SetActive(true);
            bgNameLeft.SetActive(false);
            ImageCharacterLeft.gameObject.SetActive(false);
            ImageCharacterRight.gameObject.SetActive(true);
            ImageCharacterRight.sprite = spriteCharacter[idCha];
            ImageCharacterRight.SetNativeSize();         
            textNameCharacterRight.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Character_" + nameFollowId[idCha]);
        }
        else
        {
            bgNameLeft.SetActive(true);
            bgNameRight.SetActive(false);
            ImageCharacterRight.gameObject.SetActive(false);
            ImageCharacterLeft.gameObject.SetActive(true);
            ImageCharacterLeft.sprite = spriteCharacter[idCha];
            ImageCharacterLeft.SetNativeSize();
            textNameCharacterLeft.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Character_" + nameFollowId[idCha]);

        }
    }

    /// <summary>
    /// A background tap reveals the OK button through FinishText.
    /// </summary>
    public void ClickBG()
    {
        FinishText();
    }

    public void OnclickOk()
    {
        if (idText < 7)
        {
            switch (countHt)
            {
                case 0:
                    SettextTalking(1, 2);
                    break;
                case 1:
                    SettextTalking(2, 4);
                    break;
                case 2:
                    SettextTalking(3, 3);
                    break;
                case 3:
                    SettextTalking(4, 4);
                    break;
                case 4:
                    SettextTalking(5, 3);
                    break;
                case 5:
                    SettextTalking(6, 4);
                    break;
                case 6:
                    GameManager.isStop = 0;
                    _UIGamePlay.GetComponent<UIGamePlayTest>().ContinueBattleTut();
                    Destroy(gameObject);
                    break;
            }
            // Incremented after the switch, on the final click too.
            countHt++;
        }
        else if (idText < 12)
        {
            switch (countHt)
            {
                case 0:
                    SettextTalking(8, 3);
                    break;
                case 1:
                    SettextTalking(9, 5);
                    break;
                case 2:
                    SettextTalking(10, 5);
                    break;
                case 3:
                    SettextTalking(11, 3);
                    break;
                case 4:
                    // The second chain ends by resetting indexLoading to 0 and loading the Loading
                    // scene. LoadScene's default single mode unloads the current scene, this
                    // dialog included.
                    GameManager.indexLoading = (ObscuredInt)0;
                    SceneManager.LoadScene("Loading");
                    break;
            }
            countHt++;
        }
        else if (idText < 27)
        {
            switch (countHt)
            {
                case 0:
                    SettextTalking(13, 6);
                    break;
                case 1:
                    SettextTalking(14, 3);
                    break;
                case 2:
                    SettextTalking(15, 0);
                    break;
                case 3:
                    SettextTalking(16, 5);
                    break;
                case 4:
                    SettextTalking(17, 0);
                    break;
                case 5:
                    SettextTalking(18, 6);
                    break;
                case 6:
                    SettextTalking(19, 6);
                    break;
                case 7:
                    SettextTalking(20, 6);
                    break;
                case 8:
                    SettextTalking(21, 3);
                    break;
                case 9:
                    SettextTalking(22, 6);
                    break;
                case 10:
                    SettextTalking(23, 6);
                    break;
                case 11:
                    SettextTalking(24, 0);
                    break;
                case 12:
                    SettextTalking(25, 0);
                    break;
                case 13:
                    SettextTalking(26, 6);
                    break;
                case 14:
                    _UIGamePlay.GetComponent<UIGamePlayTest>().RdGo();
                    Destroy(gameObject);
                    break;
            }
            countHt++;
        }else if (idText<40)
        {
            // The fourth chain has a single step: the first click sends the dragon off and closes.
            switch (countHt)
            {
                case 0:
                    _UIGamePlay.GetComponent<UIGamePlayTest>().TutorialDragonGoAway();
                    Destroy(gameObject);
                    break;

            }
            countHt++;
        }

    }

    /// <summary>
    /// Makes the OK button visible so the player can advance.
    /// </summary>
    private void FinishText()
    {
        btnOk.gameObject.SetActive(true);
        textTalking.text = textTalking.text;
    }

    /// <summary>
    /// Ends the current chain at once with the final action OnclickOk would reach, chosen by the
    /// same idText ranges; ids of 40 or more do nothing.
    /// </summary>
    public void OnclickSkip()
    {
        if (idText < 7)
        {
            GameManager.isStop = 0;
            _UIGamePlay.GetComponent<UIGamePlayTest>().ContinueBattleTut();
            Destroy(gameObject);
        }
        else if (idText < 12)
        {
            GameManager.indexLoading = (ObscuredInt)0;
            SceneManager.LoadScene("Loading");
        }
        else if (idText < 27)
        {
            _UIGamePlay.GetComponent<UIGamePlayTest>().RdGo();
            Destroy(gameObject);
        }else if (idText < 40)
        {
            _UIGamePlay.GetComponent<UIGamePlayTest>().TutorialDragonGoAway();
            Destroy(gameObject);
        }
    }

}
