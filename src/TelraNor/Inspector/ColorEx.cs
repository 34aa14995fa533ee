/*
 * Maps each ColorEnum value to the matching built-in Unity colour.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public static class ColorEx
    {
        public static Color GetColorByEnum(ColorEnum color)
        {
            switch(color)
            {
                case ColorEnum.Black:
                    return Color.black;
                case ColorEnum.Blue:
                    return Color.blue;
                case ColorEnum.Cyan:
                    return Color.cyan;
                case ColorEnum.Gray:
                    return Color.gray;
                case ColorEnum.Green:
                    return Color.green;
                // Grey and Gray are both handled; Unity's Color.grey and Color.gray hold the same
                // value.
                case ColorEnum.Grey:
                    return Color.grey;
                case ColorEnum.Magenta:
                    return Color.magenta;
                case ColorEnum.Red:
                    return Color.red;
                case ColorEnum.White:
                    return Color.white;
                case ColorEnum.Yellow:
                    return Color.yellow;
                // Any other value, including an undefined integer cast to ColorEnum, gives
                // Color.clear, which is fully transparent black.
                default:
                    return Color.clear;
            }
        }
    }
}
