/*
 * Adds progress to mission records when other code raises mission events through EventManager. One
 * instance survives scene loads. When enabled, it subscribes to the main and special keys, and to
 * the event key only if GameManager.isEvent is 1 at that moment. Each handler reads data as the
 * mission id and data2 as the amount, then adds the amount to the matching MissionMain's progress.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class AllMissionManager : MonoBehaviour
{
	public static AllMissionManager Instance { get; private set; }

	void Awake ()
	{
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		} else
			Instance = this;

		DontDestroyOnLoad (gameObject);
	}

	void OnEnable ()
	{
		EventManager.RegisterListener ("MissionSystem", AllMission);
		EventManager.RegisterListener ("MissionSpecial", SpecialMission);
		if (GameManager.isEvent == 1) {
			EventManager.RegisterListener ("MissionEvent", EventMission);
		}
	}

	void OnDisable ()
	{
		EventManager.RemoveListener ("MissionSystem", AllMission);
		EventManager.RemoveListener ("MissionSpecial", SpecialMission);
		if (GameManager.isEvent == 1) {
			EventManager.RemoveListener ("MissionEvent", EventMission);
		}
	}

	void AllMission (EventParam param)
	{
		int count = Int32.Parse (param.data2.ToString ());
		// Ids below 1000 resolve to main missions and the rest to daily ones; an id with no match
		// gives null, and the += throws.
		MissionMain _missionMain = DataController.GetMissionMainByID (Int32.Parse (param.data.ToString ()));
		_missionMain.progress += count;
	}

	void EventMission (EventParam param)
	{
		int count = Int32.Parse (param.data2.ToString ());

		MissionMain _missionMain = DataController.GetMissionEventByID (Int32.Parse (param.data.ToString ()));
		_missionMain.progress += count;
	}

	void SpecialMission (EventParam param)
	{
		int count = Int32.Parse (param.data2.ToString ());

		MissionMain _missionMain = DataController.GetMissionSpecialByID (Int32.Parse (param.data.ToString ()));
		_missionMain.progress += count;
	}
}
