/*
 * Runs the end-of-match screen. Start plays a Victory or Defeat Spine animation depending on
 * isWin, drops it in with a bounce, launches fireworks on a win, grants upgrade materials and
 * shows the elapsed time. When the animation completes, AnimComplete waits briefly and AfterAnim
 * slides the skeleton away and reveals the result board. Rewards are written straight into
 * GameManager.MaterialUpgrade, and each instance grants them once, in Start. The home and replay
 * buttons reset loading indices and load the Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SystemClearDeadCity : MonoBehaviour
{
    public int _time;
    public Text textTime;
    public Text[] textNumberMaterial;
    public GameObject[] bonusMaterial;
    public GameObject effects;
    public RectTransform Board;
    public SkeletonGraphic skeletonWin;
    public Image[] ImageMaterial;
    /// <summary>
    /// Read in Start to choose the animation and the win or loss reward amounts.
    /// </summary>
    public bool isWin;
    private int total;
    private int number;
    private int idmaterial;

    private void Start()
    {
        Board.gameObject.SetActive(false);
        // AnimComplete then drives the reveal of Board, which is hidden just above.
        skeletonWin.AnimationState.Complete += AnimComplete;
        if (!isWin)
        {
            SetAnimSkeletonWinLose("Defeat", false);
        }
        else
        {
            SetAnimSkeletonWinLose("Victory", false);
            StartCoroutine(StartEffectFireWork());
        }

        // The skeleton starts 200 units up and falls to 0 over half a second with a bounce.
        var posWin = skeletonWin.GetComponent<RectTransform>();
        posWin.anchoredPosition = new Vector3(0, 200, 0);
        posWin.DOAnchorPosY(0, 0.5f).SetEase(DG.Tweening.Ease.OutBounce);
        SetBonusMaterial();
        SettextTime();
    }

    private void SettextTime()
    {
        // Shows 120 minus _time as minutes and seconds; for example, a _time of 45 leaves 75,
        // displayed as 01:15.
        var totalTimeCountDown = 120 - _time;
        var seconds = totalTimeCountDown % 60;
        var minutes = (int)(totalTimeCountDown / 60) % 60;
        textTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    private void SetBonusMaterial()
    {
        // Days 1 to 6 pick one material in the order 0, 1, 2, 0, 1, 2. Day 7 sets total to 3 to
        // mark all three and leaves idmaterial at its previous value, which is 0 on a fresh
        // instance.
        switch (GameManager.idDay)
        {
            case GameManager.ID_DAY.DAY1:
                total = 1;
                idmaterial = 0;
                break;
            case GameManager.ID_DAY.DAY2:
                total = 1;
                idmaterial = 1;
                break;
            case GameManager.ID_DAY.DAY3:
                 total = 1;
                idmaterial = 2;
                break;
            case GameManager.ID_DAY.DAY4:
                total = 1;
                idmaterial = 0;
                break;
            case GameManager.ID_DAY.DAY5:
                total = 1;
                idmaterial = 1;
                break;
            case GameManager.ID_DAY.DAY6:
                total = 1;
                idmaterial = 2;
                break;
            case GameManager.ID_DAY.DAY7:
                total = 3;
                break;
        }

        // Shows only the chosen material slot, or every slot when total is 3.
        for (int i = 0; i < bonusMaterial.Length; i++)
        {
            if (total != 3)
            {
                if (i == idmaterial)
                {
                    bonusMaterial[i].SetActive(true);
                }
                else
                {
                    bonusMaterial[i].SetActive(false);
                }
            }
            else
            {
                bonusMaterial[i].SetActive(true);
            }

        }
        // Easy gives 2 per material on a win and 1 on a loss, Hard gives 5 and 1, and Hell gives 4
        // and 1. Day 7 repeats the grant for all three materials. Other difficulties grant nothing
        // and leave the labels as they are.
        switch (GameManager.key_EasyHardHelllOtherMode)
        {
            case GameManager.Difficulty.Easy:
                if (isWin)
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 2;
                            textNumberMaterial[i].text = "x2";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 2;
                        textNumberMaterial[idmaterial].text = "x2";
                    }
                }
                else
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }
                break;

            case GameManager.Difficulty.Hard:
                if (isWin)
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 5;
                            textNumberMaterial[i].text = "x5";
                        }

                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 5;
                        textNumberMaterial[idmaterial].text = "x5";
                    }
                }
                else
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }

                break;

            case GameManager.Difficulty.Hell:
                
                // Hell swaps the material icons for Resources sprites from Material103 onwards,
                // one per ImageMaterial entry, and puts its rewards in MaterialUpgrade indices 3
                // to 5 instead of 0 to 2.
                for (int i = 0; i < ImageMaterial.Length; i++)
                {
                    var sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (103 + i));
                    ImageMaterial[i].sprite = sprite;
                    ImageMaterial[i].SetNativeSize();
                }
                if (isWin)
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i + 3] += 4;
                            // Each Hell material grant also adds the same amount to
                            // progressCollectIngotEvent, so a day-7 Hell win adds 12 in total.
                            GameManager.progressCollectIngotEvent += 4;
                            textNumberMaterial[i].text = "x4";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial + 3] += 4;
                        GameManager.progressCollectIngotEvent += 4;
                        textNumberMaterial[idmaterial].text = "x4";
                    }
                }
                else
                {
                    if (GameManager.idDay == GameManager.ID_DAY.DAY7)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i + 3] += 1;
                            GameManager.progressCollectIngotEvent += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial + 3] += 1;
                        GameManager.progressCollectIngotEvent += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }
                break;
        }
    }
    private IEnumerator StartEffectFireWork()
    {

        // Spawns ten effects, each with an integer scale of 70 to 199, placed within x -750..749
        // and y -350..349 and destroyed after five seconds, with 0.1 to 0.6 seconds between
        // spawns.
        for (int i = 0; i < 10; i++)
        {
            var effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
            Destroy(effect, 5);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
        }


    }
    void AnimComplete(Spine.TrackEntry entry)
    {
        // After a Victory the board appears one second later, after a Defeat half a second later;
        // other animations are ignored.
        if (entry.Animation.Name == "Victory")
        {
            StartCoroutine(AfterAnim(1f));
        }
        else if (entry.Animation.Name == "Defeat")
        {
            StartCoroutine(AfterAnim(0.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Skips restarting an animation that is already playing. Track 0 must already have a
        // current entry, or GetCurrent returns null.
        if (skeletonWin.AnimationState.GetCurrent(0).Animation.name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    IEnumerator AfterAnim(float time)
    {
        yield return new WaitForSeconds(time);
        // Sends the skeleton up to local y 1500 while the board is shown, scaled to 1 and moved to
        // anchored y 0 over a quarter second.
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(DG.Tweening.Ease.Linear);
        Board.gameObject.SetActive(true);
        Board.DOScale(1, 0.25f).SetEase(DG.Tweening.Ease.Linear);
        Board.DOAnchorPosY(0, 0.25f).SetEase(DG.Tweening.Ease.Linear);
    }
    public void OnclickHome()
    {
        // Both buttons reset indexLoading to 0 and load the Loading scene; replay also sets
        // indexMain to 2.
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickReplay()
    {
        GameManager.indexLoading = 0;
        GameManager.indexMain = 2;
        SceneManager.LoadScene("Loading");
    }
}
