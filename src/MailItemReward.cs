/*
 * Draws one mail reward slot: SetDataReward greys the icon and button when _isRewarded is set,
 * clears their material otherwise, and shows _countReward as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItemReward : MonoBehaviour
{
	public Image _icon;
	public Text _countTxt;
	public int _idReward;
	public int _countReward;
	public Material _greyMaterial;
	public Image _button;
	public bool _isRewarded;


	public void SetDataReward()
	{
		if (_isRewarded)
		{
			_icon.material = _greyMaterial;
			_button.material = _greyMaterial;
		}
		else
		{
			_icon.material = null;
			_button.material = null;
		}
		_countTxt.text = _countReward + string.Empty;
	}
}
