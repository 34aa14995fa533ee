/*
 * Shows the world boss result board. On Start it animates the board in, shows the time and damage,
 * adds the boss's reward to GameManager's totals, saves user data and posts the damage to the
 * server. The post runs as a coroutine that shows a loading object while it waits. It opens the
 * Noti panel when the request fails or the reply is anything other than "1". Confirming that panel
 * resends the damage without granting the reward again, since SetBonus runs only from Start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SystemClearWorldBoss : MonoBehaviour {
    public int _time;
    public int damage;
    public Text textTime;
    public Text textDamage;
    public RectTransform Board;

    public Transform pointParent;
    public Text textMaterial;
    public Image imgMaterial;
    public Sprite[] spriteMaterial;

    GameObject Loading;
    public GameObject Noti;
    void Start () {
        RunAnimBoard();
        SettextTime();
        SettextDamage();
        SetBonus();
        UpdateDataWorldBoss(GameManager.userId, (int)GameManager.idWorldBoss, damage);
    }

    /// <summary>
    /// Boss id 0 gives 800 coins, 1 gives 25 ancient tokens and 2 gives 100 stones. Every id also
    /// adds 5 black pearls, so an id outside 0 to 2 gets only the pearls. The sprite lookup uses
    /// the same id, so spriteMaterial needs an entry at that index.
    /// </summary>
    void SetBonus() {
        imgMaterial.sprite = spriteMaterial[(int)GameManager.idWorldBoss];
        imgMaterial.SetNativeSize();
        switch ((int)GameManager.idWorldBoss) {
            case 0:
                GameManager.totalCoin += 800;
                textMaterial.text = "x800";
                break;
            case 1:
                GameManager.totalAncientToken += 25;
                textMaterial.text = "x25";
                break;
            case 2:
                GameManager.totalStone += 100;
                textMaterial.text = "x100";
                break;
        }
        GameManager.totalBlackPearl += 5;
    }

    public void UpdateDataWorldBoss(string userID, int bossID, int damage) {
        // Saves user data through a SaveGameController in the scene before the request. That step
        // is skipped when none is found.
        if (FindObjectOfType<SaveGameController>()!=null) {
            FindObjectOfType<SaveGameController>().UpdateUserData();
        }
        StartCoroutine(UpdateWorldBoss(userID, bossID, damage));
    }

    IEnumerator UpdateWorldBoss(string userID, int bossID, int _damage) {
        Loading = Instantiate(Resources.Load("Loading")) as GameObject;
        Loading.transform.SetParent(pointParent);
        Loading.transform.localPosition = Vector3.zero;
        Loading.transform.localScale = Vector3.one;

        WWWForm form = new WWWForm();
        form.AddField("UpdateUserDamage", "");
        form.AddField("userID", userID);
        form.AddField("bossID", bossID);
        form.AddField("damage", _damage);

        string uploadUrl = "https://game-server.example/WorldBoss.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;

        if (Loading != null) {
            Destroy(Loading);
        }

        // A transport error and an unexpected reply both end in the notification. Only the exact
        // reply "1" counts as success.
        if (!string.IsNullOrEmpty(w.error)) {
            Debug.Log("Error" + ("" + w.error));
            ShowNotifice();
        }
        else if (w.text == "1") {
            yield break;
        }
        else {
            Debug.Log("Error" + ("" + w.text));
            ShowNotifice();
        }
    }
    void SettextTime() {
        // Subtracts _time from 300 seconds before formatting. For example, a _time of 75 leaves
        // 225, which shows as 03:45.
        int time = 300 - _time;
        int seconds = time % 60;
        int minutes = (time / 60) % 60;
        textTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    void SettextDamage() {
        textDamage.text = (damage).ToString();
    }
    void RunAnimBoard() {
        Board.gameObject.SetActive(true);
        Board.DOScale(1, 0.25f).SetEase(Ease.OutBack);
        Board.DOAnchorPosY(0, 0.25f, false).SetEase(Ease.OutBack);
    }

    public void OnclickHome() {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickReplay() {
        GameManager.indexLoading = 0;
        GameManager.indexMain = 6;
        SceneManager.LoadScene("Loading");
    }

    void ShowNotifice() {
        Noti.SetActive(true);
    }
    public void OnclickOk() {
        Noti.SetActive(false);
        UpdateDataWorldBoss(GameManager.userId, (int)GameManager.idWorldBoss, damage);
       
    }
    public void OnclickNo() {
        Noti.SetActive(false);
    }
}
