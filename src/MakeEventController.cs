/*
 * Sends one form POST at startup to a server script that makes gift codes, and logs the error or
 * the response text. GiftCode carries two int arrays, which JsonUtility serializes under their
 * field names _id and _count into the ValueCode field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MakeEventController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MakeEvent());
    }

    IEnumerator MakeEvent()
    {
		int[] idCode = {0,};
		int[] countCode = {1001,};
		// The two arrays are stored as given, without copying or checking their lengths.
		GiftCode giftCode = new GiftCode(idCode,countCode);
		WWWForm form = new WWWForm();
		form.AddField("MakeNewGiftCode", string.Empty);
		form.AddField("EventID", 4);
		form.AddField("Count", 70);
		form.AddField("DayEnd", 7);
		form.AddField("Multiple",1);
		form.AddField("ValueCode",JsonUtility.ToJson(giftCode));

		string uploadUrl = "https://gameserver.example/GiftCode.php";
        WWW w = new WWW(uploadUrl,form);
        // Yielding the WWW suspends the coroutine until the request ends, so error and text are
        // only read afterwards.
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error"+ w.error.ToString());
        }
        else
        {
            Debug.Log("Success" + w.text.ToString());

        }

    }
}

[System.Serializable]
public class GiftCode
{
	public int[] _id;
	public int[] _count;
	public GiftCode(int[] id,int[] count)
	{
		_id = id;
		_count = count;
	}
}
