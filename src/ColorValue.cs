/*
 * Holds shared read-only colors: aliases of Unity's built-in colors plus three custom tints.
 */
using UnityEngine;

public static class ColorValue
{
    public static readonly Color WHITE = Color.white;

    public static readonly Color BLACK = Color.black;

    public static readonly Color RED = Color.red;

    public static readonly Color GREEN = Color.green;

    public static readonly Color MAGENTA = Color.magenta;

    public static readonly Color BLUE = Color.blue;
    /// <summary>
    /// Components are red, green and blue in the 0 to 1 range; with three arguments alpha is 1.
    /// </summary>
    public static readonly Color BLUE_LIGHT = new Color(0.0F, 0.5F, 1.0F);

    public static readonly Color CYAN = Color.cyan;

    public static readonly Color ORANGE = new Color(1.0F, 0.65F, 0);
    /// <summary>
    /// Less green than ORANGE (0.55 versus 0.65), which makes it darker.
    /// </summary>
    public static readonly Color ORANGE_DARK = new Color(1.0F, 0.55F, 0);
}
