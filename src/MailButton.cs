/*
 * Shows one mail entry in a list. Refresh copies the title and time and greys the icon and
 * background once isRewarded is nonzero. ActiveMail and DeActiveMail tint the button as the
 * selection highlight, and a click passes the mail and this object to the mail controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MailButton : MonoBehaviour
{
	public Text _txtTitle, _txtTime;
	public Image _bgButton;
	public SystemMailController _systemMail;
	public MailSystem _dataMail;
	public Material _grayMat;
	public Image _icon;
	public Image bgMail;

	public void Refresh()
	{
		_txtTitle.text = _dataMail._title;
		_txtTime.text = _dataMail._time;
		if (_dataMail.isRewarded == 0)
		{
			_icon.material = null;
			bgMail.material = null;
		}
		else
		{
			_icon.material = _grayMat;
			bgMail.material = _grayMat;
		}
	}

	public void ActiveMail()
	{
		_bgButton.color = Color.yellow;
	}

	public void DeActiveMail()
	{
		_bgButton.color = Color.white;
	}

	public void OnClickMailBtn()
	{
		_systemMail.ShowDataMail(_dataMail, this.gameObject);
	}
}
