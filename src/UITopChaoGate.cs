/*
 * Fills one leaderboard row from a DataUserChaoGate record: round, clear time, name, up to three
 * hero icons parsed from a JSON formation, and a country flag downloaded in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITopChaoGate : MonoBehaviour
{
	public GameObject[] bgHero;
	public Image[] iconHero;
	public Image Flag;
	public Text textName;
	public Text textRound;
	public Text textTime;

	//Set Data for UI Top
	public void SetTopChaoGate(DataUserChaoGate _data)
	{
		textRound.text = "Round " + _data.roundClear;
		// timeClear is in seconds: 3725 shows as 1:02:05, and hours wrap at 24.
		int seconds = _data.timeClear % 60;
		int minutes = (_data.timeClear / 60) % 60;
		int hours = (_data.timeClear / (60 * 60)) % 24;
		textTime.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
		textName.text = _data.userName;
		FormationChaoGate _fm = JsonUtility.FromJson<FormationChaoGate>(_data.formation);
		for (int i = 0; i < 3; i++)
		{
			// -1 marks an empty slot, whose background is hidden.
			if (_fm.heroesBattle[i] != -1)
			{
				bgHero[i].SetActive(true);
				Sprite _Icon = Resources.Load<Sprite>("IconHero/iconHero-" + _fm.heroesBattle[i]);
				iconHero[i].sprite = _Icon;
				iconHero[i].SetNativeSize();
			}
			else
			{
				bgHero[i].SetActive(false);
			}
		}
		StartCoroutine(SetFlag(_data.country));
	}
	//Load Flag by countryCode
	IEnumerator SetFlag(string countryCode)
	{
		// The code is upper-cased to name the image; the downloaded texture becomes a full-size
		// sprite pivoted at its bottom-left corner.
		string url = "https://flags.example/Flags/" + countryCode.ToUpper() + ".png";

		WWW www = new WWW(url);
		yield return www;
		Texture2D sprite = www.texture;
		Flag.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
		www.Dispose();
		Flag.SetNativeSize();
	}
}
