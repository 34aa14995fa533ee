/*
 * Shows a rating prompt in the device language that either opens the store page and marks the game
 * as rated, or shrinks away on remind-later. Each text array is read at the same index as
 * langRate, so each needs an entry for every language, in the same order.
 */
using System;
using System.Linq;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DialogRate : MonoBehaviour
{
	public Text _content;

	public Text _txtRate;

	public Text _txtRemind;

	public Text _txtThank;

	public string[] langRate = new string[]
	{
		"Arabic",
		"Chinese",
		"Czech",
		"Danish",
		"Dutch",
		"English",
		"French",
		"German",
		"Greek",
		"Hebrew",
		"Indonesian",
		"Italian",
		"Japanese",
		"Korean",
		"Norwegian",
		"Polish",
		"Portuguese",
		"Russian",
		"Slovak",
		"Slovenian",
		"Spanish",
		"Swedish",
		"Thai",
		"Turkish",
		"Ukrainian",
		"Vietnamese"
	};

	public string[] contentRate;

	public string[] remind;

	public string[] rate;

	public string[] thankSupport;

	public Transform _dialog;

	private void OnEnable()
	{
		// From makes the dialog grow from zero to its set scale, with an OutBack overshoot.
		this._dialog.DOScale(new Vector3(0f, 0f, 0f), 0.5f).From<Tweener>().SetEase(Ease.OutBack);
		// Enum names such as "French" match index 6, and contentRate receives the product name as
		// {0}. Any other language uses index 5, English.
		if (this.langRate.ToList<string>().Contains(Application.systemLanguage.ToString()))
		{
			int index = this.langRate.ToList<string>().IndexOf(Application.systemLanguage.ToString());
			this._content.text = string.Format(this.contentRate[index], Application.productName);
			this._txtRate.text = this.rate[index];
			this._txtRemind.text = this.remind[index];
			this._txtThank.text = this.thankSupport[index];
		}
		else
		{
			this._content.text = string.Format(this.contentRate[5], Application.productName);
			this._txtRate.text = this.rate[5];
			this._txtRemind.text = this.remind[5];
			this._txtThank.text = this.thankSupport[5];
		}
	}

	public void RateGame()
	{
		Application.OpenURL("market://details?id=com.mirorex.legend.guardians");
		FB.LogAppEvent("Rate Game", null, null);
		// Sets the rated flag and closes at once, with no shrink animation.
		GameManager.isRate = 1;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void Remind()
	{
		// The event is logged right away, but destruction waits for the 0.5 s shrink to finish.
		this._dialog.DOScale(new Vector3(0f, 0f, 0f), 0.5f).SetEase(Ease.InBack).OnComplete(delegate()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
		FB.LogAppEvent("Remind", null, null);
	}
}
