/*
 * Moves a dropped item with one jump lasting a second to a random point near the given spot. When
 * the jump lands, RunAnim turns on the collider and the shadow and starts two endless loops: the
 * image bobs and the shadow pulses.
 */
using UnityEngine;

using DG.Tweening;

public class AllDrop : MonoBehaviour
{
	public int number;
	public GameObject Shadow;
	public Transform imgItem;

	public void RunDoJump (Vector3 posJump, int countWave)
	{
		// x gets a random offset of up to 2 units and is clamped to a window that shifts 9.2 units
		// per wave. For example, countWave 1 gives 3.7 to 14.7. y is kept between -4 and 1.4.
		Vector3 newPos = new Vector3 (Mathf.Clamp (posJump.x + Random.Range (-2f, 2f), -5.5f + 9.2f * countWave, 5.5f + 9.2f * countWave),
			                 Mathf.Clamp (posJump.y + Random.Range (-2f, 2f), -4f, 1.4f));
		transform.DOJump (newPos, 2f, 1, 1f).SetEase (Ease.Linear).OnComplete (RunAnim);
	}

	public void RunAnim ()
	{
		GetComponent<Collider2D> ().enabled = true;
		Shadow.SetActive (true);
		imgItem.DOLocalMoveY (.15f, 1f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
		Shadow.transform.DOScale (Shadow.transform.localScale.x + .1f, 1f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
	}

	public void RunDoJumpGoldDungeon (Vector3 posJump)
	{
		// This variant uses a fixed window of -6.5 to 6.5 on x and -2.5 to 2 on y, whatever the
		// wave.
		Vector3 newPos = new Vector3 (Mathf.Clamp (posJump.x + Random.Range (-2f, 2f), -6.5f, 6.5f),
			                 Mathf.Clamp (posJump.y + Random.Range (-2f, 2f), -2.5f, 2f));
		transform.DOJump (newPos, 2f, 1, 1f).SetEase (Ease.Linear).OnComplete (RunAnim);
	}
}
