/*
 * Runs the end-of-floor result screen. Start reads the floor, plays the Victory or Defeat
 * animation, asks SetBonusArshaTower for that floor's bonus and fills in the time text. A win also
 * moves GameManager.key_floorsTower on by one and starts fireworks. When the animation finishes,
 * AnimComplete waits a moment, then slides the animation away and shows Board, whose buttons
 * reload the Loading scene.
 */
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemClearArshaTower : MonoBehaviour
{
    public int _time;
    public bool isWin;
    private int crrFloor;
    public Text textTime;
    public GameObject effects;
    public RectTransform Board;
    public SkeletonGraphic skeletonWin;
    public SetBonusArshaTower _setBonus;
    void Start()
    {
        crrFloor = (int)GameManager.key_floorsTower;

        Board.gameObject.SetActive(false);
        // Subscribed before any animation is set, so the Complete event of the result animation is
        // not missed.
        skeletonWin.AnimationState.Complete += AnimComplete;
        if (!isWin)
        {
            SetAnimSkeletonWinLose("Defeat", false);
            // crrFloor is read before SetPassFloor changes the floor, so both branches pass the
            // zero-based index of the floor just played.
            _setBonus.SetBonusLose(crrFloor - 1);
        }
        else
        {
            SetAnimSkeletonWinLose("Victory", false);
            _setBonus.SetBonusInGame(crrFloor - 1);
            SetPassFloor();
            StartCoroutine(StartEffectFireWork());
        }

        RectTransform xx = skeletonWin.GetComponent<RectTransform>();
        xx.anchoredPosition = new Vector3(0, 200, 0);
        xx.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);

        SettextTime();
    }
    private void SetPassFloor()
    {
        GameManager.key_floorsTower = (int)GameManager.key_floorsTower + 1;
    }
    private void SettextTime()
    {
        // Shows 90 minus _time as mm:ss; a _time of 15 leaves 75 seconds, shown as 01:15.
        int _seconds = 90 - _time;
        int seconds = _seconds % 60;
        int minutes = (_seconds / 60) % 60;
        textTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    IEnumerator StartEffectFireWork()
    {
        // Ten effects, each with an integer scale from 70 to 199 and a random position, destroyed
        // after 5 seconds, spaced 0.1 to 0.6 seconds apart.
        for (int i = 0; i < 10; i++)
        {
            GameObject effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
            Destroy(effect, 5f);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
        }
    }

    void AnimComplete(TrackEntry entry)
    {
        // Victory waits 1 second before showing the board and Defeat waits 0.5 seconds; any other
        // animation name does nothing.
        if (entry.animation.Name == "Victory")
        {
            StartCoroutine(AfterAnim(1));
        }
        else if (entry.animation.Name == "Defeat")
        {
            StartCoroutine(AfterAnim(0.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Skips SetAnimation when the name is already playing on track 0, so the current animation
        // is not restarted.
        if (skeletonWin.AnimationState.GetCurrent(0).Animation.Name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    IEnumerator AfterAnim(float time)
    {
        yield return new WaitForSeconds(time);
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
        Board.gameObject.SetActive(true);
        Board.DOScale(1, 0.25f).SetEase(Ease.Linear);
        Board.DOAnchorPosY(0, 0.25f).SetEase(Ease.Linear);
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        GameManager.indexLoading = 0;
        // Same path as OnclickHome, except that GameManager.indexMain is also set before Loading
        // opens.
        GameManager.indexMain = 5;
        SceneManager.LoadScene("Loading");
    }
}
