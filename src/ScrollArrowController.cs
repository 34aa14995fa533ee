/*
 * Steps a horizontal ScrollRect one child at a time with arrow buttons. The Size property maps a
 * step count to horizontalNormalizedPosition as count / max, where max is Content's child count at
 * Awake. Each click tweens it by one step and then greys whichever arrow sits at an end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScrollArrowController : MonoBehaviour {

    private float count;
    public Image _arrowBack, _arrowNext;
    public Material _gray;
    public ScrollRect scroll;
    public Transform Content;
    private Tween _tween;
    private float a;
    private float max;

    private void Awake()
    {
        max = Content.childCount;
    }

    public float Size
    {
        get { return count; }
        set{
            count = value;
            scroll.horizontalNormalizedPosition = count / max;
        }
    }

   /// <summary>
   /// Finishes any running tween and resyncs count from the live scroll position, so dragging
   /// between clicks counts; e.g. with 4 children, position 0.5 gives count 2 and a target of 3,
   /// which is position 0.75.
   /// </summary>
   public void OnclickRightArrow()
    {
        if (_tween != null) 
        {
            _tween.Complete();
        }
        SetCount();
        if (count < max)
        {
            a = Mathf.Min(count + 1, max);

            _tween = DOTween.To(() => Size, x => Size = x, a, 0.1f).SetEase(Ease.Linear).OnComplete(SetCount);
        }
    }
    public void OnclickLeftArrow()
    {
        if (_tween != null)
        {
            _tween.Complete();
        }
        SetCount();
        if (count > 0)
        {
            a = Mathf.Max(count - 1, 0);
            _tween = DOTween.To(() => Size, x => Size = x, a, 0.1f).SetEase(Ease.Linear).OnComplete(SetCount);
        }
    }
    public void SetCount()
    {
        count = scroll.horizontalNormalizedPosition * max;
        if (count >= max)
        {
            _arrowBack.material = null;
            _arrowNext.material = _gray;
        }
        else if (count <= 0)
        {
            _arrowBack.material = _gray;
            _arrowNext.material = null;
        }
        else
        {
            _arrowBack.material = null;
            _arrowNext.material = null;
        }
    }

}
