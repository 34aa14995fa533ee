/// <summary>Directions within a 2D array.</summary>
public enum Direction2D
{
    FORWARD,
    BACKWARD,
    LEFT,
    RIGHT
}
