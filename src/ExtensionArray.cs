/*
 * Picks a random element from a one-dimensional array.
 */
using UnityEngine;

public static class ExtensionArray
{
    public static T RandomElement<T>(this T[] array)
    {
        // Integer Random.Range excludes its upper bound, so every index is reachable; an empty
        // array throws here.
        return array[Random.Range(0, array.GetLength(0))];
    }
}
