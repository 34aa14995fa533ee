/*
 * Arguments of the inspector attributes: the named colours (ColorEx maps them to Unity colours),
 * the look of a ComplexHeader and the alignment of its text.
 */
namespace TelraNor.Inspector
{
    public enum ColorEnum
    {
        Black,
        Blue,
        Cyan,
        Gray,
        Green,
        Grey,
        Magenta,
        Red,
        White,
        Yellow
    }

    public enum Style
    {
        Box,
        Line
    }

    public enum Alignment
    {
        Left,
        Center,
        Right
    }
}
