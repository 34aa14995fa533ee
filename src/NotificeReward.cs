/*
 * Shows a reward popup. On Start the Board grows from zero to full size. SetReward then shows only
 * the child group for the reward type and fills in its text or sprites, and OnclickOk removes the
 * popup. _idReward indexes the sprite and object arrays, so it must fall inside whichever array
 * the chosen type uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotificeReward : MonoBehaviour {
	public GameObject Board;
	public GameObject[] AllObject;
	public Text _textCoinChao;
	public Text _textGem;
	public Text _textEnergy;
	public GameObject bundleNormal;
	public GameObject bundleSpecial;
	public GameObject[] bundleShop;
	public GameObject[] receiveFacility;
	public GameObject[] buyFacility;
	public Image ImageBundle;
	public Image ImageItem;
	public Image ImageBg;
	public Image ImageFrame;
	public Sprite[] spriteBundle;
	public Sprite[] spriteFrameItem;
	public Sprite[] spriteBGItem;
	// Use this for initialization
	void Start () {
		// Starting from zero scale lets the 0.25 s linear tween pop the board in.
		Board.transform.localScale = Vector3.zero;
		Board.transform.DOScale (1, 0.25f).SetEase (Ease.Linear);
	}
	
	public void SetReward(int _typeReward, int _idReward, int number1 = 0, int number2 = 0, string nameItem = ""){
		// Only the AllObject entry whose index equals _typeReward stays active; a type past the
		// array's end hides them all.
		for (int i = 0; i < AllObject.Length; i++) {
			if (i == _typeReward) {
				AllObject [i].SetActive (true);
			} else {
				AllObject [i].SetActive (false);
			}
		}
		switch (_typeReward) {
			case 0:
				_textCoinChao.text = "x "+number1.ToString ();
				_textGem.text = "x "+number2.ToString ();
				break;
			case 1:
				_textEnergy.text = "x "+number1.ToString ();
				break;
			case 2:
				// Ids 0 to 2 pick a sprite from spriteBundle; any higher id shows the special
				// bundle instead.
				if (_idReward < 3) {
					bundleNormal.SetActive (true);
					ImageBundle.sprite = spriteBundle [_idReward];
					ImageBundle.SetNativeSize ();
				} else {
					bundleSpecial.SetActive (true);
				}
				break;
			case 3:
			bundleShop [_idReward].SetActive(true);

				break;
			case 4:
				// The item picture is loaded by nameItem from the ImageItem Resources folder,
				// while _idReward picks the background and frame.
				Sprite _imageItem = Resources.Load <Sprite>("ImageItem/"+nameItem);
				ImageItem.sprite = _imageItem;
				ImageItem.SetNativeSize ();
				ImageBg.sprite = spriteBGItem [_idReward];
				ImageBg.SetNativeSize ();
				ImageFrame.sprite = spriteFrameItem[_idReward];
				ImageFrame.SetNativeSize ();
				break;
		case 5:
			receiveFacility [_idReward].SetActive (true);
				break;
		case 6:
			buyFacility [_idReward].SetActive (true);
				break;
		}
	}
	public void OnclickOk(){
		Destroy (gameObject);
	}
}
