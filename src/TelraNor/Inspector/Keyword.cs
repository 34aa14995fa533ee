using UnityEngine;
using System.Collections.Generic;
using TelraNor.Inspector;

#if UNITY_EDITOR
#endif

namespace TelraNor.Inspector
{
    public class KeywordsConfig : ScriptableObject
    {
        public List<KeywordCategory> keyWordCategories = new List<KeywordCategory>();
    }

    public class Keywords
    {
        static KeywordsConfig _config;
        public static KeywordsConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = Resources.Load("Config/KeywordsConfig") as KeywordsConfig;
                }
                return _config;
            }
        }
    }
}
