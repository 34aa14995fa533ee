/*
 * Runs a world boss ranking board with one tab per boss. SwitchRankBoard highlights the tab, hides
 * that boss's rows and starts a coroutine that requests the ranking from the game server and fills
 * rows with the returned players. PlayerRankWorldBoss fills a single row from the values it is
 * given. A failed request shows the error and closes the whole board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RankWorldBoss : MonoBehaviour {
    public PlayerRankWorldBoss[] _playerRankBoss1;
    public PlayerRankWorldBoss[] _playerRankBoss2;
    public PlayerRankWorldBoss[] _playerRankBoss3;
    public GameObject[] rankTabs;
    public Image[] btnTabs;
    public Sprite[] statusBtn;
    public GameObject rewardBoard;

    void Start() {
        SwitchRankBoard(0);
    }

    // use btntab
    public void SwitchRankBoard(int idBoard) {
        for (int i = 0; i < rankTabs.Length;i++) { 
            if (i == idBoard) {
                rankTabs[i].SetActive(true);
            }
            else {
                rankTabs[i].SetActive(false);
            }
        }
        for (int i = 0; i < btnTabs.Length;i++) {
            if (i == idBoard) {
                // statusBtn[1] marks the selected tab and statusBtn[0] the others.
                btnTabs[i].sprite = statusBtn[1];
            }
            else {
                btnTabs[i].sprite = statusBtn[0];
            }
        }
        switch(idBoard) {
            case 0:
                // Rows are hidden first, so only as many rows as the server returns become visible
                // again.
                foreach (PlayerRankWorldBoss child in _playerRankBoss1)
                    child.gameObject.SetActive(false);
                break;
            case 1:
                foreach (PlayerRankWorldBoss child in _playerRankBoss2)
                    child.gameObject.SetActive(false);
                break;
            case 2:
                foreach (PlayerRankWorldBoss child in _playerRankBoss3)
                    child.gameObject.SetActive(false);
                break;
            default:
                break;

        }
        // Get world boss data
        GetRankWorldBoss(idBoard);
    }

    public void GetRankWorldBoss(int bossID) {
        StartCoroutine(GetRankBoss(bossID));
    }

    IEnumerator GetRankBoss(int bossID) {
        // Ids outside 0 to 2 fall back to the first boss's rows.
        PlayerRankWorldBoss[] _playerRankBossSelected = _playerRankBoss1;
        switch (bossID) {
            case 0:
                _playerRankBossSelected = _playerRankBoss1;
                break;
            case 1:
                _playerRankBossSelected = _playerRankBoss2;
                break;
            case 2:
                _playerRankBossSelected = _playerRankBoss3;
                break;
        }
        // loading Object
        GameObject loading = (GameObject)Instantiate(Resources.Load("Loading"));
        loading.transform.SetParent(this.transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        string uploadUrl = "https://game.example/WorldBoss.php?GetRankWorldBoss&bossID=" + bossID;
        using (WWW w = new WWW(uploadUrl)) {
        yield return w;
        if (loading != null)
            Destroy(loading);
        if (!string.IsNullOrEmpty(w.error)) {
            GameManager.ShowNotification(w.error, transform);
            // On error the whole ranking object is destroyed, not just the current tab.
            Destroy(this.gameObject);
        }
        else {
            Debug.Log(w.text);

            TopRankWorldBoss _data = JsonUtility.FromJson<TopRankWorldBoss>(w.text);
            // Stops at whichever is shorter, the returned list or the rows, so 25 results with 20
            // rows fill 20 rows.
            for (int i = 0; i < _data.rank.Length && i < _playerRankBossSelected.Length; i++) {
                PlayerWorldBoss player = _data.rank[i];
                // Each entry's standardData is itself a JSON string, parsed a second time to get
                // the avatar and team level.
                UserStandard standardData = JsonUtility.FromJson<UserStandard>(player.standardData);
                _playerRankBossSelected[i].SetDataInfo(standardData.avatarID, player.userName, standardData.levelTeam, player.damage);
                _playerRankBossSelected[i].gameObject.SetActive(true);
            }
        }
        }
    }

    public void OnclickReward() {
        rewardBoard.SetActive(true);
    }

    public void OnclickClose() {
        Destroy(this.gameObject);
    }

    public void OnclickCloseReward() {
        rewardBoard.SetActive(false);
    }
}

public class PlayerRankWorldBoss : MonoBehaviour {
    public string userID;
    public Image _avatar;
    public Text _name;
    public Text _level;
    public Text _damage;
    public RankWorldBoss rankWorldBoss;

    public void SetDataInfo(int idAvatar, string username, int levelUser, int damage) {
        Sprite _sprite = Resources.Load<Sprite>("ImageAvatar/ava" + idAvatar);
        _avatar.sprite = _sprite;
        _avatar.SetNativeSize();
        _name.text = username;
        // Concatenating with string.Empty turns the numbers into text, e.g. level 12 becomes
        // "Lv.12".
        _level.text = "Lv." + levelUser + string.Empty;
        _damage.text = damage + string.Empty;
    }
}
