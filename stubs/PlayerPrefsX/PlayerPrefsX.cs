// Stand-in for PlayerPrefsX (array preferences, with this project's GetObscuredIntArray): each array is kept in
// one UnityEngine.PlayerPrefs string under the key itself (ints comma-separated, strings as a JSON array).
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        if (intArray == null) return false;
        var parts = new string[intArray.Length];
        for (int i = 0; i < intArray.Length; i++)
        {
            parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(key, string.Join(",", parts));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return new int[0];
        string text = PlayerPrefs.GetString(key, "");
        if (string.IsNullOrEmpty(text)) return new int[0];
        var result = new List<int>();
        foreach (var part in text.Split(','))
        {
            int v;
            if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
            {
                result.Add(v);
            }
        }
        return result.ToArray();
    }

    // Reads what SetIntArray stored under the key, as obscured values.
    public static ObscuredInt[] GetObscuredIntArray(string key)
    {
        int[] plain = GetIntArray(key);
        var result = new ObscuredInt[plain.Length];
        for (int i = 0; i < plain.Length; i++)
        {
            result[i] = plain[i];
        }
        return result;
    }

    public static bool SetStringArray(string key, string[] stringArray)
    {
        if (stringArray == null) return false;
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(stringArray));
        return true;
    }

    public static string[] GetStringArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return new string[0];
        string text = PlayerPrefs.GetString(key, "");
        if (string.IsNullOrEmpty(text)) return new string[0];
        try
        {
            return JsonConvert.DeserializeObject<string[]>(text) ?? new string[0];
        }
        catch (JsonException)
        {
            return new string[0];
        }
    }
}
