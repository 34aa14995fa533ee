/*
 * Runs the result screen shown after a boss event fight. On start it hides the reward board, drops
 * a Spine character in, and plays either its Victory or Defeat animation. On a win it adds rewards
 * to the static GameManager totals, shows an icon for each reward and bursts fireworks. On a loss
 * it shows one icon. When the character's animation completes, a completion handler waits briefly,
 * moves the character away and reveals the board with the damage and time texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SystemClearBossEvent : MonoBehaviour
{
    /// <summary>
    /// Shown as-is in textDamage when Start runs.
    /// </summary>
    public int damage;
    /// <summary>
    /// Subtracted from 120 to get the time shown in textTime.
    /// </summary>
    public int _time;

    public Text textDamage;
    public Text textTime;

    /// <summary>
    /// Prefab cloned by each firework burst.
    /// </summary>
    public GameObject effects;

    /// <summary>
    /// Index 0 is activated on a win and index 1 on a loss, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] title;

    /// <summary>
    /// Hidden in Start and activated only once the win or lose animation completes.
    /// </summary>
    public RectTransform Board;

    public Transform pointParent;
    /// <summary>
    /// Parent for the reward icons built by ShowBonusMulti.
    /// </summary>
    public Transform _posRewards;

    public Spine.Unity.SkeletonGraphic skeletonWin;
    /// <summary>
    /// Chooses the win or lose branch in Start; it must be set before Start runs.
    /// </summary>
    public bool isWin;
    private void Start()
    {
        Board.gameObject.SetActive(false);
        // Subscribed before either animation is set, so the completion of Victory or Defeat
        // reaches AnimComplete.
        skeletonWin.AnimationState.Complete += AnimComplete;
        var rectTrans = skeletonWin.GetComponent<RectTransform>();
        // The character starts 200 units above its resting spot and bounces down to anchored Y 0
        // over half a second.
        rectTrans.anchoredPosition = new Vector3(0, 200, 0);
        rectTrans.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);
        if (!isWin)
        {
            SetAnimSkeletonWinLose("Defeat", false);
            title[1].SetActive(true);

            // Runs only on a loss; no GameManager totals change on this path.
            SetRewardLose();
        }
        else
        {
            title[0].SetActive(true);
            SetAnimSkeletonWinLose("Victory", false);

            // Runs only on a win; it changes GameManager totals before the icons are built.
            SetRewardWin();
            StartCoroutine(StartEffectFireWork());
        }
        SettextDamage();
        SettextTime();
    }


    private void SettextTime()
    {
        // The two parts are the whole minutes and the seconds left over. For example, _time 45
        // gives 75, which is shown as "01:15".
        int time = 120 - _time;
        int hours = (time % 60);
        int minutes = (time / 60) % 60;
        textTime.text = string.Format("{0:00}:{1:00}", minutes, hours);
    }
    private void SettextDamage()
    {
        textDamage.text = damage.ToString();
    }

    private void SetRewardLose()
    {
        // One icon with id 300 and a count of 0, because the int array starts zeroed.
        var id = new int[] { 300 };
        var number = new int[1];
        ShowBonusMulti(id, number);
    }

    private void SetRewardWin()
    {
        // The event type picks which resource is granted. Within a type, the stored level picks
        // the amount. Levels outside 0 to 4 match no case, so nothing is granted or shown, but
        // that level counter is still incremented.
        switch ((int)GameManager.typeBossEvent)
        {
            case 0:
                switch (GameManager.levelBossEvent1)
                {
                    case 0:
                        GameManager.totalCoin += 10000;
                        GameManager.totalStone += 420;

                        var coin1 = new int[] { 0, 2 };
                        var number1 = new int[2] { 10000, 420 };
                        ShowBonusMulti(coin1, number1);
                        break;
                    case 1:
                        GameManager.totalCoin += 20000;
                        GameManager.totalStone += 848;
                        var coin2 = new int[] { 0, 2 };
                        var number2 = new int[2] { 20000, 848 };
                        ShowBonusMulti(coin2, number2);
                        break;
                    case 2:
                        GameManager.totalCoin += 30000;
                        GameManager.totalStone += 1266;
                        var coin3 = new int[] { 0, 2 };
                        var number3 = new int[2] { 30000, 1266 };
                        ShowBonusMulti(coin3, number3);
                        break;
                    case 3:
                        GameManager.totalCoin += 60200;
                        GameManager.totalStone += 1833;
                        var coin4 = new int[] { 0, 2 };
                        var number4 = new int[2] { 60200, 1833 };
                        ShowBonusMulti(coin4, number4);
                        break;
                    case 4:
                        GameManager.totalCoin += 104100;
                        GameManager.totalStone += 2911;
                        var coin5 = new int[] { 0, 2 };
                        var number5 = new int[2] { 104100, 2911 };
                        ShowBonusMulti(coin5, number5);
                        break;

                }
                // Advances the level, so the next win of this event type pays the next tier.
                GameManager.levelBossEvent1++;
                break;
            case 1:
                switch (GameManager.levelBossEvent2)
                {
                    case 0:

                        // Every element of MaterialFragment gets the amount, however many there
                        // are, but only the three icons 150 to 152 are shown.
                        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                        {
                            GameManager.MaterialFragment[i] += 35;
                        }
                        var k1 = new int[] { 150, 151, 152 };
                        var v = new int[] { 35, 35, 35 };
                        ShowBonusMulti(k1, v);
                        break;
                    case 1:
                        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                        {
                            GameManager.MaterialFragment[i] += 102;
                        }
                        var k2 = new int[] { 150, 151, 152 };
                        var v2 = new int[] { 102, 102, 102 };
                        ShowBonusMulti(k2, v2);
                        break;
                    case 2:
                        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                        {
                            GameManager.MaterialFragment[i] += 156;
                        }
                        var k3 = new int[] { 150, 151, 152 };
                        var v3 = new int[] { 156, 156, 156 };
                        ShowBonusMulti(k3, v3);
                        break;
                    case 3:
                        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                        {
                            GameManager.MaterialFragment[i] += 211;
                        }
                        var k4 = new int[] { 150, 151, 152 };
                        var v4 = new int[] { 211, 211, 211 };
                        ShowBonusMulti(k4, v4);
                        break;
                    case 4:
                        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                        {
                            GameManager.MaterialFragment[i] += 341;
                        }
                        var k5 = new int[] { 150, 151, 152 };
                        var v5 = new int[] { 341, 341, 341 };
                        ShowBonusMulti(k5, v5);
                        break;
                }
                GameManager.levelBossEvent2++;
                break;
            case 2:
                switch (GameManager.levelBossEvent3)
                {
                    case 0:
                        // Only MaterialUpgrade slots 3 to 5 are raised. progressCollectIngotEvent
                        // is added to in each of the three passes, so it gains three times the
                        // amount, for example 30 at level 0.
                        for (int i = 3; i < 6; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 10;
                            GameManager.progressCollectIngotEvent += 10;
                        }
                        var z1 = new int[] { 103, 104, 105 };
                        var x1 = new int[] { 10, 10, 10 };
                        ShowBonusMulti(z1, x1);
                        break;
                    case 1:
                        for (int i = 3; i < 6; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 15;
                            GameManager.progressCollectIngotEvent += 15;
                        }
                        var z2 = new int[] { 103, 104, 105 };
                        var x2 = new int[] { 15, 15, 15 };
                        ShowBonusMulti(z2, x2);
                        break;
                    case 2:
                        for (int i = 3; i < 6; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 20;
                            GameManager.progressCollectIngotEvent += 20;
                        }
                        var z3 = new int[] { 103, 104, 105 };
                        var x3 = new int[] { 20, 20, 20 };
                        ShowBonusMulti(z3, x3);
                        break;
                    case 3:
                        for (int i = 3; i < 6; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 30;
                            GameManager.progressCollectIngotEvent += 30;
                        }
                        var z4 = new int[] { 103, 104, 105 };
                        var x4 = new int[] { 30, 30, 30 };
                        ShowBonusMulti(z4, x4);
                        break;
                    case 4:
                        for (int i = 3; i < 6; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 40;
                            GameManager.progressCollectIngotEvent += 40;
                        }
                        var z5 = new int[] { 103, 104, 105 };
                        var x5 = new int[] { 40, 40, 40 };
                        ShowBonusMulti(z5, x5);
                        break;

                }
                GameManager.levelBossEvent3++;
                break;
        }
    }

    /// <summary>
    /// id and number are parallel arrays, and number must be at least as long as id. Each prefab is
    /// loaded by name from Resources, for example "_MaterialShow/icon300". It is placed under
    /// _posRewards, its scale is reset to one, and it gets its id and count.
    /// </summary>
    public void ShowBonusMulti(int[] id, int[] number)
    {
        for (int i = 0; i < id.Length; i++)
        {
            var prefabs = Instantiate(Resources.Load("_MaterialShow/icon" + id[i]), _posRewards) as GameObject;
            prefabs.transform.parent = _posRewards;
            prefabs.transform.localScale = Vector3.one;
            prefabs.GetComponent<IconMaterial>().SetInfo(id[i], number[i], true);
        }
    }

    IEnumerator StartEffectFireWork()
    {
        // Ten bursts in total. Each has a uniform scale from 70 to 199 and a position from -750 to
        // 749 on x and -350 to 349 on y. Each is destroyed 5 seconds after it spawns.
        for (int i = 0; i < 10; i++)
        {
            var effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            var scale = Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
            Destroy(effect, 5);
            // The random gap of 0.1 to 0.6 seconds between bursts spreads the ten effects over
            // roughly 1 to 6 seconds.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
        }
    }


    private void AnimComplete(Spine.TrackEntry entry)
    {
        // Victory waits 1 second before the board appears and Defeat waits 0.5. Completions of any
        // other animation are ignored.
        if (entry.animation.name == "Victory")
        {
            StartCoroutine(AfterAnim(1));
        }
        else if (entry.animation.name == "Defeat")
        {
            StartCoroutine(AfterAnim(.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Setting the animation only when track 0 plays something else keeps a running animation
        // from restarting.
        if (skeletonWin.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    IEnumerator AfterAnim(float time)
    {
        yield return new WaitForSeconds(time);
        // The character slides up to local Y 1500 over half a second. At the same time the board
        // is activated, scaled to 1 and moved to anchored Y 10 over a quarter second.
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
        Board.gameObject.SetActive(true);
        Board.DOScale(1, 0.25f).SetEase(Ease.Linear);
        Board.DOAnchorPosY(10, 0.25f).SetEase(Ease.Linear);
    }

    public void OnclickHome()
    {
        // Resets GameManager.indexLoading to 0, then loads the scene named Loading.
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Reparents a UI object under pointParent. It resets the object's scale to one and sets both
    /// its local and anchored positions to zero.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
