/*
 * Receives anti-cheat detections: three of the handlers set the static _cheatData flag to 1 and
 * log, while TimeCheat only logs, and nothing here changes isCheatTime.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class DetectedCheatController : MonoBehaviour
{
	public static bool isCheatTime = false;

	public static int _cheatData;
	
	public void TimeCheat()
	{
		Debug.Log("Cheating");
	}
	
	public void OnObscuredTypeCheatingDetected()
	{
		_cheatData = 1;
		Debug.Log("Obscured Vars Cheating Detected!");
	}
	
	public void HackCheat()
	{
		_cheatData = 1;
		Debug.Log("Cheat Game");
	}

	public void OnInjectionDetected()
	{
		_cheatData = 1;
		Debug.Log("OnInjectionDetected");
	}
}
