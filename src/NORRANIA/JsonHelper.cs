/*
 * Reads and writes values as JSON with Unity's JsonUtility, using files under
 * Application.persistentDataPath or text assets from Resources. Arrays go through a private
 * wrapper object because JsonUtility cannot parse or emit a bare top-level array. For that reason,
 * array JSON is wrapped before it is parsed.
 */
using System.IO;
using UnityEngine;

namespace NORRANIA
{
    /// <summary>
    /// Writes a structure as a JSON-encoded string to a file,
    /// and the reverse
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Loads a file and converts it to a class from a json
        /// </summary>
        public static T Load<T>(string fileName)
        {
            string fullPath = Application.persistentDataPath + "/" + fileName;
            if (File.Exists(fullPath))
            {
                string fileContents = File.ReadAllText(fullPath);
                return JsonUtility.FromJson<T>(fileContents);
            }
            // A missing file yields default(T), which is null for class types, rather than an
            // exception.
            return default;
        }

        /// <summary>
        /// Loads an array from a file and converts it to a class from a json
        /// </summary>
        public static T[] LoadArrayFromDataPath<T>(string fileName)
        {
            string fullPath = Application.persistentDataPath + "/" + fileName;
            if (File.Exists(fullPath))
            {
                string fileContents = File.ReadAllText(fullPath);
                return LoadArrayFromJson<T>(fileContents);
            }

            // A missing file gives null, not an empty array.
            return null;
        }

        public static T[] LoadArrayFromJson<T>(string json)
        {
            //need to wrap
            string extendedJson = "{ \"Array\": " + json + "}";
            // File text of [1,2] becomes { "Array": [1,2]}, whose key matches the wrapper's field
            // name.
            ArrayWrapper<T> wrapper = JsonUtility.FromJson<ArrayWrapper<T>>(extendedJson);
            return wrapper.Array;
        }

        public static string ArrayToJson<T>(T[] array)
        {
            ArrayWrapper<T> wrapper = new ArrayWrapper<T> { Array = array };
            // The result is an object such as {"Array":[1,2]}, not a bare array.
            return JsonUtility.ToJson(wrapper);
        }
        /// <summary>
        /// Saves a data structure in a file as a json-encoded string
        /// </summary>
        public static void Save<T>(T data, string fileName)
        {
            string fullPath = Application.persistentDataPath + "/" + fileName;
            string json = JsonUtility.ToJson(data);
            // Any existing file with that name is overwritten.
            File.WriteAllText(fullPath, json);
        }

        /// <summary>
        /// loads the default build data structure from file as a json string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static T LoadDefault<T>(string fileName)
        {
            // The name is a Resources path without an extension, looked up inside the build rather
            // than in persistentDataPath.
            string text = Resources.Load<TextAsset>(fileName).text;
            return JsonUtility.FromJson<T>(text);
        }

        public static T LoadDefault<T>(TextAsset textAsset)
        {
            return JsonUtility.FromJson<T>(textAsset.text);
        }

        /// <summary>
        /// Used to wrap arrayJson
        /// As the Unity JSON helper does not support root element arrays
        /// </summary>
        /// <typeparam name="T"></typeparam>
        [System.Serializable]
        private class ArrayWrapper<T>
        {
            /// <summary>
            /// Renaming this field breaks the key spelled out in LoadArrayFromJson.
            /// </summary>
            public T[] Array;
        }
    }
}
