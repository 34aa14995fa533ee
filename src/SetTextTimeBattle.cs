/*
 * Splits a battle time in seconds into minute and second labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextTimeBattle : MonoBehaviour
{

	#region Public Fields

	public Text TextMinute;


	public Text TextSec;

	#endregion

	#region Public Methods

	public void SetTextTime(float curTimeBattle)
	{

		// The fraction is dropped first: 125.7 gives minute 2, second 5; a whole value below zero
		// skips the update.
		int minute = (int)curTimeBattle / 60;
		int second = (int)curTimeBattle % 60;
		if (minute >= 0 && second >= 0)
		{
			TextMinute.text = Constants.NumberString1Digit[minute];
			TextSec.text = Constants.NumberString2Digit[second];

		}
	}

	#endregion

}
