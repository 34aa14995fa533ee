/*
 * Slides the board to y 0 over half a second whenever it is enabled; closing slides it to y 1000
 * and then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;


public class MillstoneController : MonoBehaviour
{
	public RectTransform board;

	void OnEnable()
	{
		board.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutSine);
	}

	public void OnclickClose()
	{
		board.DOAnchorPosY(1000, 0.25f).SetEase(Ease.OutSine).OnComplete(CompleteMove);
	}

	void CompleteMove()
	{
		this.gameObject.SetActive(false);
	}
}
