/*
 * Extension helpers for two-dimensional grids indexed [row, column], where row 0 is the bottom
 * edge and FORWARD moves to a higher row. The Bound* methods clamp an index against a single edge.
 * GetValueAtDirectionBound uses them to read a neighbour, so a step off the grid returns the edge
 * cell itself. GetValueAtDirectionWithoutBound checks InBound instead and returns default(T) off
 * the grid. The two CopyData overloads copy either a whole grid of the same size or a smaller grid
 * into a region.
 */
using System;
using System.Linq;
using UnityEngine;

//direction have to be Direction2D.FORWARD, Direction2D.BACKWARD, Direction2D.LEFT and Direction2D.RIGHT
public static class ExtensionArray2D
{
    /// <summary>
    /// Clamps only the upper side, so a negative r passes through unchanged.
    /// </summary>
    public static int BoundTopIndex<T>(this T[,] array, int r)
    {
        return Math.Min(array.GetLength(0) - 1, r);
    }
    public static int BoundBottomIndex<T>(this T[,] array, int r)
    {
        return Math.Max(0, r);
    }
    public static int BoundLeftIndex<T>(this T[,] array, int c)
    {
        return Math.Max(0, c);
    }
    public static int BoundRightIndex<T>(this T[,] array, int c)
    {
        return Math.Min(array.GetLength(1) - 1, c);
    }

    public static bool InBound<T>(this T[,] array, int r, int c)
    {
        return r >= 0 && r < array.GetLength(0) && c >= 0 && c < array.GetLength(1);
    }
    /// <summary>
    /// Only the stepped axis is clamped, so r and c must already be inside the grid. Example: in a
    /// 3x4 grid, FORWARD from (2,1) clamps row 3 to 2 and returns [2,1]. Any other direction value
    /// returns default(T).
    /// </summary>
    public static T GetValueAtDirectionBound<T>(this T[,] array, Direction2D dir, int r, int c)
    {
        if (dir == Direction2D.FORWARD)
        {
            return array[array.BoundTopIndex(r + 1), c];
        }
        else if (dir == Direction2D.BACKWARD)
        {
            return array[array.BoundBottomIndex(r - 1), c];
        }
        else if (dir == Direction2D.LEFT)
        {
            return array[r, array.BoundLeftIndex(c - 1)];
        }
        else if (dir == Direction2D.RIGHT)
        {
            return array[r, array.BoundRightIndex(c + 1)];
        }
        return default(T);
    }
    public static T GetValueAtDirectionWithoutBound<T>(this T[,] array, Direction2D dir, int r, int c)
    {
        int fR = r, fC = c;

        if (dir == Direction2D.FORWARD)
        {
            fR = r + 1;
        }
        else if (dir == Direction2D.BACKWARD)
        {
            fR = r - 1;
        }
        else if (dir == Direction2D.LEFT)
        {
            fC = c - 1;
        }
        else if (dir == Direction2D.RIGHT)
        {
            fC = c + 1;
        }

        // An off-grid neighbour gives default(T), so for value types a zero cell cannot be told
        // apart from a step outside the grid.
        if (array.InBound(fR, fC))
        {
            return array[fR, fC];
        }
        return default(T);
    }

    public static int RowNumber<T>(this T[,] array)
    {
        return array.GetLength(0);
    }
    public static int ColumnNumber<T>(this T[,] array)
    {
        return array.GetLength(1);
    }
    /// <summary>
    /// Row-major order: in a 3x4 grid, (2,1) maps to 2*4+1 = 9.
    /// </summary>
    public static int ConvertTo1DIndex<T>(this T[,] array, int r, int c)
    {
        return r * array.GetLength(1) + c;
    }
    /// <summary>
    /// The grid itself is not read. For example, (0,0) to (2,3) gives 2+3 = 5.
    /// </summary>
    public static int ManhattanDistance<T>(this T[,] array, int r1, int c1, int r2, int c2)
    {
        return Math.Abs(r1 - r2) + Math.Abs(c1 - c2);
    }

    public static void CopyData<T>(this T[,] array, T[,] from)
    {
        // A size mismatch throws before any cell is written.
        if (array.RowNumber() == from.RowNumber() && array.ColumnNumber() == from.ColumnNumber())
        {
            for (int r = 0; r < array.RowNumber(); r++)
            {
                for (int c = 0; c < array.ColumnNumber(); c++)
                {
                    array[r, c] = from[r, c];
                }
            }
        }
        else
        {
            throw new ArgumentException("Two arrays have to be same size");
        }
    }
    /// <summary>
    /// Places from[0,0] at (bottom, left): a 2x2 source at bottom 1, left 3 fills rows 1-2 and
    /// columns 3-4. There is no bounds check, so a region that overflows the target throws
    /// IndexOutOfRangeException after the earlier cells are already copied.
    /// </summary>
    public static void CopyData<T>(this T[,] array, T[,] from, int bottom, int left)
    {
        int right = left + from.ColumnNumber();
        int top = bottom + from.RowNumber();

        for (int r = bottom; r < top; r++)
        {
            for (int c = left; c < right; c++)
            {
                array[r, c] = from[r - bottom, c - left];
            }
        }
    }
}
