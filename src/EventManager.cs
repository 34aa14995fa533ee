/*
 * Routes keyed events to listeners. Code registers a UnityAction under a key, and TriggerEvent
 * packs up to two values plus the key into an EventParam and invokes every listener on that key.
 * The dictionary lives on the EventManager found in the scene, which Instance locates and
 * initialises lazily.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class EventParam
{
	public object data;
	public object data2;
	public object key;
}

[System.Serializable]
public class UnityEventCustom : UnityEvent<EventParam>
{
}

public class EventManager : MonoBehaviour
{
	private Dictionary<object, UnityEventCustom> eventDictionary;

	private static EventManager eventManager;

	public static EventManager Instance {
		get {
			// A destroyed manager counts as missing, so the scene is searched again; with no
			// EventManager in the scene Instance is null and RegisterListener throws.
			if (!eventManager) {
				eventManager = FindObjectOfType (typeof(EventManager)) as EventManager;

				if (eventManager) {
					eventManager.Init ();
				}
			}

			return eventManager;
		}
	}

	void Init ()
	{
		if (eventDictionary == null) {
			eventDictionary = new Dictionary<object, UnityEventCustom> ();
		}
	}

	public static void RegisterListener (object key, UnityAction<EventParam> listener)
	{
		UnityEventCustom thisEvent = null;

		if (Instance.eventDictionary.TryGetValue (key, out thisEvent)) {
			thisEvent.AddListener (listener);
		} else {
			thisEvent = new UnityEventCustom ();
			thisEvent.AddListener (listener);
			Instance.eventDictionary.Add (key, thisEvent);
		}
	}

	public static void RemoveListener (object key, UnityAction<EventParam> listener)
	{
		// Checking the field rather than Instance means that removing a listener before any
		// manager has been found does nothing and does not search the scene.
		if (eventManager == null) {
			return;
		}

		UnityEventCustom thisEvent = null;
		if (Instance.eventDictionary.TryGetValue (key, out thisEvent)) {
			thisEvent.RemoveListener (listener);
		}
	}

	public static void TriggerEvent (object key, object param = null, object param2 = null)
	{
		UnityEventCustom thisEvent = null;

		EventParam @params = new EventParam ();

		@params.data = param;

		@params.data2 = param2;

		@params.key = key;

		// Keys are compared by value, so any equal string matches, and a key nobody registered is
		// ignored.
		if (Instance != null && Instance.eventDictionary.TryGetValue (key, out thisEvent)) {
			thisEvent.Invoke (@params);
		}

	}
}
