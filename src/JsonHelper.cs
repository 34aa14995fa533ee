/*
 * Converts arrays to and from JSON for Unity's JsonUtility, which cannot read or write a bare
 * top-level array, by wrapping the array in an object.
 */
using UnityEngine;

public static class JsonHelper
{
	/// <summary>
	/// Expects JSON shaped like {"Items":[...]}, the same shape that both ToJson overloads produce.
	/// </summary>
	public static T[] FromJson<T>(string json)
	{
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}

	public static string ToJson<T>(T[] array)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return JsonUtility.ToJson(wrapper);
	}

	public static string ToJson<T>(T[] array, bool prettyPrint)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return JsonUtility.ToJson(wrapper, prettyPrint);
	}

	[System.Serializable]
	private class Wrapper<T>
	{
		public T[] Items;
	}
}
