/*
 * Animates a panel open and closed: ScaleBG grows the RectTransform height from 0 to 160 at width
 * 640 while Board's Y scale grows from 0.01 to 1, and ScaleSmall shrinks both back and deactivates
 * the object when the size tween ends. Each call first completes any running tweens so two
 * animations never fight over the same properties.
 */
using DG.Tweening;
using UnityEngine;

public class EquipAndSell : MonoBehaviour
{
    public Transform Board;
    private Tween _tween1, _tween2;

    public void ScaleBG()
    {
        // Completing snaps a tween to its end, so closing during an open starts from the fully
        // open size.
        if (_tween1 != null)
        {
            _tween1.Complete();
        }

        if (_tween2 != null)
        {
            _tween2.Complete();
        }

        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0);
        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640, 160), 0.25f).SetEase(Ease.Linear);
        Board.transform.localScale = new Vector3(1, 0.01f, 1);
        _tween2 = Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
    }

    public void ScaleSmall()
    {
        if (_tween1 != null)
        {
            _tween1.Complete();
        }

        if (_tween2 != null)
        {
            _tween2.Complete();
        }

        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640, 0), 0.25f).SetEase(Ease.Linear)
            .OnComplete(Hide);
        _tween2 = Board.transform.DOScaleY(0, 0.25f).SetEase(Ease.Linear);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
