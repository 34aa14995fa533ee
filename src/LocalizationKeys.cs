/*
 * Defines a localization key type that converts to and from strings, plus a lazily loaded keyword
 * config read from Resources.
 */
using System.Linq;
using TelraNor.Inspector;
using UnityEngine;

[System.Serializable]
public class LocalizationKey : Keyword
{
    public LocalizationKey()
    {
    }

    LocalizationKey(string key) : base(key)
    {
        
    }

    public static implicit operator string(LocalizationKey word)
    {
        // Keeps only the part after the last '/', so "UI/Menu/Play" becomes "Play"; a key with no
        // '/' comes back whole.
        return word._key.Split('/').Last();
    }

    public static implicit operator LocalizationKey(string key)
    {
        return new LocalizationKey(key);
    }
}

public class LocalizationKeys
{
    private static KeywordsConfig _config;
    public static KeywordsConfig Config
    {
        get
        {
            // Loads the config once and caches it. A missing or wrongly typed asset leaves null
            // through the as-cast, so the load is tried again on the next access.
            if (_config == null)
            {
                _config = Resources.Load("Config/LocalizationKeysConfig") as KeywordsConfig;
            }
            return _config;
        }
    }
}
