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

   public void OnclickRightArrow()
    {
        SetCount();
        if (count < max)
        {
            a = count + 1;

            if (_tween != null) 
            {
                _tween.Complete();
            }
            _tween = DOTween.To(() => Size, x => Size = x, a, 0.1f).SetEase(Ease.Linear);
        }
    }
    public void OnclickLeftArrow()
    {
        SetCount();
        if (count > 0)
        {
            a = count - 1;
            if (_tween != null)
            {
                _tween.Complete();
            }
            _tween = DOTween.To(() => Size, x => Size = x, a, 0.1f).SetEase(Ease.Linear);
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
