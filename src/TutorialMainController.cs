/*
 * Shows a guide board that slides in on start. Each guide tab shows the entries listed for it in
 * guideGoToAll, and each go-to button opens a screen through MainController, then removes the
 * board. Closing slides the board up before destroying it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
public class TutorialMainController : MonoBehaviour {

    public MainController _main;
    public RectTransform Board;

    public Image[] btnGuide;
    public GameObject[] allGuide;
    public Sprite[] _spriteBtn;
    /// <summary>
    /// Row n lists the allGuide indices shown for guide tab n. There are ten rows, so idGuide must
    /// stay within 0 to 9.
    /// </summary>
    int[][] guideGoToAll = { new int[] { 10,11,12,13,14,15 }, //det
                             new int[] { 15,17,18 }, // summoner
                             new int[] { 0,1,2,3,4,9,19}, 
                             new int[] { 0,5,10}, //equip
                             new int[] { 0,1,2,3,8,9,19}, 
                             new int[] { 2,7,18}, //dailydungeon
                             new int[] { 0,2,6,17,18,19}, //chaogate
                             new int[] { 0,1,2,3,4,9,19}, //buff event
                             new int[] { 0,4 }, 
                             new int[] { 8,19 } 
    };

	void Start () {
        // animation board comming up
        Board.DOAnchorPosY(-60, 0.5f).SetEase(Ease.OutSine, 0.8f);
    }

    // use button guide
    public void OnclickbtnGuide(int idGuide) {
        // reset btn
        for (int i=0; i < btnGuide.Length;i++) {
            // The selected tab gets _spriteBtn[0] and stops taking clicks; the others get
            // _spriteBtn[1] and are enabled again.
            Button _btn = btnGuide[i].GetComponent<Button>();
            if (i == idGuide) { 
                btnGuide[i].sprite = _spriteBtn[0];
                _btn.interactable = false;
            }
            else { 
                btnGuide[i].sprite = _spriteBtn[1];
                _btn.interactable = true;
            }
        }
        // run all guide
        for (int i = 0; i < allGuide.Length; i++) {
            // Each mismatch sets the entry inactive until a match turns it active and ends the
            // scan, so an entry ends active only if i is in the row. For row {0,5,10}, entry 5
            // goes inactive at j 0, then active at j 1.
            for (int j = 0; j < guideGoToAll[idGuide].Length; j++) {
                if (i == guideGoToAll[idGuide][j]) {
                    allGuide[i].SetActive(true);
                    break;
                }
                else {
                    allGuide[i].SetActive(false);
                }
            }
        }
    }
    // use button go to guide
    public void OnclickGoTo(int idGo) {
        // Cases 4 to 9 open shop tabs 0 to 5, and cases 10 and 11 open craft tabs 1 and 0. Cases 3
        // and 16 both open the daily reward.
        switch (idGo) {
            case 0:
                _main.OnclickStart();
                break;
            case 1:
                _main.OnclickMission();
                break;
            case 2:
                _main.OnclickLuckyWheel();
                break;
            case 3:
                _main.OnclickDailyReward();
                break;
            case 4:
                _main.ShowShop(0);
                break;
            case 5:
                _main.ShowShop(1);
                break;
            case 6:
                _main.ShowShop(2);
                break;
            case 7:
                _main.ShowShop(3);
                break;
            case 8:
                _main.ShowShop(4);
                break;
            case 9:
                _main.ShowShop(5);
                break;
            case 10:
                _main.ShowCraft(1);
                break;
            case 11:
                _main.ShowCraft(0);
                break;
            case 12:
                _main.OnclickTalent();
                break;
            case 13:
                _main.OnclickHero();
                break;
            case 14:
                _main.OnclickAwaken();
                break;
            case 15:
                _main.OnclickSummoner();
                break;
            case 16:
                _main.OnclickDailyReward();
                break;
            case 17:
                _main.OnclickArena();
                break;
            case 18:
                _main.OnclickChaoGate();
                break;
            case 19:
                _main.OpenDialogCollect();
                break;
        }
        // The board is destroyed at once, without the slide-out that OnclickClose uses. An id
        // outside 0 to 19 opens nothing but still closes the board.
        Destroy(this.gameObject);
    }

    public void OnclickClose() {
        // animation board comming down 
        Board.DOAnchorPosY(1250, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    private void DestroyObject() {
        Destroy(this.gameObject);
    }
}
