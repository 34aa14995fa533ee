/*
 * Keyword: a serialized key string chosen from the keyword config (an attribute name, a
 * localization term). It converts to and from string: a keyword reads as its key (a missing
 * keyword as null), and a string makes a keyword with that key. KeywordCategory is an entry of
 * KeywordsConfig.
 */
using System;
using UnityEngine;

namespace TelraNor.Inspector
{
    [Serializable]
    public class Keyword
    {
        [SerializeField]
        protected string _key = "";

        public Keyword()
        {
        }

        public Keyword(string key)
        {
            _key = key;
        }

        public static implicit operator string(Keyword word)
        {
            return ReferenceEquals(word, null) ? null : word._key;
        }

        public static explicit operator Keyword(string key)
        {
            return new Keyword(key);
        }
    }

    [Serializable]
    public class KeywordCategory
    {
    }
}
