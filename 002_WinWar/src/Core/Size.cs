/*
 * Mutable 16-bit coordinate holders. Assign copies another Point's values into this one, while
 * Clone returns a new, independent Point.
 */
namespace WinWar.Core;

public class Size
{
    public short SizeX;
    public short SizeY;
}

public class Point
{
    public short X;
    public short Y;

    public Point()
    {
    }

    public Point(short x, short y)
    {
        X = x;
        Y = y;
    }

    public void Assign(Point pt)
    {
        X = pt.X;
        Y = pt.Y;
    }

    public Point Clone()
    {
        return new Point(X, Y);
    }
}
