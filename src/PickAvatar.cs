/*
 * Opens an avatar picker with a scale-in tween and greys out and disables each avatar whose hero
 * level is not above 0. When an avatar is picked, it stores the avatar id, calls SetAvatar on the
 * character info, and shrinks itself away before being destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PickAvatar : MonoBehaviour {

	public Button[] button;
	public Image[] avar;
	public Material materialGray;
	public InfoCharacterController _infoCha;
	public Transform board;
	void Start () {
		board.localScale = Vector3.zero;
		board.DOScale (1, 0.5f).SetEase (Ease.Linear);
		SetAvartar ();
	}

	void SetAvartar()
	{
		for (int i = 0; i < button.Length; i++) {
			if (GameManager.levelHero [i] > 0) {
				avar [i].material = null;
				button [i].interactable = true;
			} else {
				avar [i].material = materialGray;
				// Locked avatars are moved to the end of their parent's children, so in sibling
				// order they come after the unlocked ones.
				button [i].transform.SetAsLastSibling ();
				button [i].interactable = false;
			}
		}
	}

	public void OnclickAvatar(int idAvar)
	{
		GameManager.idAvatar = idAvar;
		_infoCha.SetAvatar ();
		OnclickClose ();
	}

	public void OnclickClose()
	{
		board.DOScale (0, 0.25f).SetEase (Ease.Linear).OnComplete(DestroyObject);
	}

	void DestroyObject()
	{
		Destroy (gameObject);
	}
}
