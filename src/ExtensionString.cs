/*
 * True only for a string that is not null and has at least one character.
 */
using UnityEngine;

public static class ExtensionString
{
    public static bool IsNotEmpty(this string str)
    {
        return str != null && str.Length > 0;
    }
}
