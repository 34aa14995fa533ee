/*
 * Drives the result screen shown after a gold dungeon run. Start hides the reward board, hooks the
 * Spine completion event and plays the Victory or Defeat animation, adding fireworks on a win. It
 * then drops the banner in with a bounce and fills the time and gold texts. When the animation
 * finishes, AfterAnim flies the banner off and brings the board in. The two buttons reload the
 * Loading scene with different GameManager indexes.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SystemClearGoldDungeon : MonoBehaviour
{
    public bool isWin;
    public int _time;
    public Text textTime;
    public Text textGoldCollect;
    public GameObject effects;

    public RectTransform Board;
    
    public SkeletonGraphic skeletonWin;
    
    void Start()
    {
        Board.gameObject.SetActive(false);
        
        // Subscribed before the animation is set, so its completion reaches AnimComplete.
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
        // The banner starts 200 units above and bounces down to 0 over half a second.
        RectTransform _rect = skeletonWin.GetComponent<RectTransform>();
        _rect.anchoredPosition = new Vector3(0, 200, 0);
        _rect.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);
        SettextTime();
        SettextGoldCollect();
    }

    private void SettextGoldCollect()
    {
        // Adds a 10% bonus rounded down by integer division: 125 coins gives a bonus of 12 and
        // shows 137.
        int bonus = (int)GameManager.coinStage / 10;
        textGoldCollect.text = ((int)GameManager.coinStage + bonus).ToString();
    }

    private void SettextTime()
    {
        // Shows the time left out of 90 seconds: _time 15 leaves 75, shown as 01:15.
        int _secondRemain = 90 - _time;
        int sec = _secondRemain % 60;
        int min = (_secondRemain / 60) % 60;
        textTime.text = string.Format("{0:00}:{1:00}", min, sec);
    }

    private IEnumerator StartEffectFireWork()
    {
        // Ten bursts at a random scale of 70 to 199 and random screen offsets, each destroyed
        // after 5 seconds and spaced 0.1 to 0.6 seconds apart.
        for (int i = 0; i < 10; i++)
        {
            GameObject effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = UnityEngine.Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-750, 750),UnityEngine.Random.Range(-350, 350));
            Destroy(effect, 5);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.6f));
        }
    }
    
    private void AnimComplete(TrackEntry entry)
    {
        if(entry.animation.name == "Victory")
        {
            // Victory waits 1 second before the board appears, and Defeat waits 0.5 seconds.
            StartCoroutine(AfterAnim(1));
        }
        else if(entry.animation.name == "Defeat")
        {
            StartCoroutine(AfterAnim(0.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Skips the call when track 0 already plays this animation, so it is not restarted.
        if(skeletonWin.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }
    
    private IEnumerator AfterAnim(float time)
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
        // Replay differs from Home only by also setting indexMain to 4 before loading.
        GameManager.indexMain = 4;
        SceneManager.LoadScene("Loading");
    }
}
