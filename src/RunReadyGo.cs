/*
 * Plays the Ready and Go intro with DOTween once StartRunReadyGo is called. Ready slides to x 0
 * over 0.5 s. RunReady then waits 0.5 s, moves it up to y 1000 over 0.75 s while fading it, and
 * destroys it at 1.25 s. Meanwhile Invoke starts ShowGo by name at 0.75 s. Go scales to 1.5 over
 * 0.75 s, and DestroyGo hides it at 1.5 s, by which time Ready is usually destroyed, hence the
 * null check.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunReadyGo : MonoBehaviour
{
    public GameObject Ready;
    public GameObject Go;
    // Use this for initialization
    public void StartRunReadyGo()
    {
        ShowReady();
    }
    void ShowReady()
    {
        Ready.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear).OnComplete(RunReady);
    }
    void RunReady()
    {
        Ready.GetComponent<RectTransform>().DOAnchorPosY(1000, 0.75f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(DestroyReady);
        Ready.GetComponent<Image>().DOFade(0, 1f).SetDelay(0.6f).SetEase(Ease.Linear);
        Invoke("ShowGo", 0.75f);
    }
    void DestroyReady()
    {
        Destroy(Ready);
    }
    void ShowGo()
    {
        Go.SetActive(true);
        Go.transform.DOScale(1.5f, 0.75f).SetEase(Ease.Linear).OnComplete(DestroyGo);
        Go.GetComponent<Image>().DOFade(0, 1f).SetDelay(0.3f).SetEase(Ease.Linear);
    }
    void DestroyGo()
    {
        Go.SetActive(false);
        if (Ready != null)
            Ready.SetActive(false);
    }
}
