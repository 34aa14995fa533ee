/*
 * Keeps one lazily created shared instance and turns chapter JSON into a Chapter object through
 * Unity's JsonUtility.
 */
using UnityEngine;
public class DataHelper
{
    private static DataHelper _instance = null;

    public static DataHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataHelper();
            }
            return _instance;
        }
    }

    protected DataHelper()
    {

    }

    /// <summary>
    /// This is static, so callers need no instance to use it.
    /// </summary>
    public static Chapter GetChapter(string json)
    {
        return JsonUtility.FromJson<Chapter>(json);
    }
}
