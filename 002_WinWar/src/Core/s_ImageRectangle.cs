/*
 * Holds a rectangle as plain public fields, with Width and Height stored beside the edges rather
 * than computed from them, so callers keep them in step.
 */
namespace WinWar.Core
{
    /// <summary>
    /// A screen rectangle with inclusive Right and Bottom, and its Width and Height.
    /// </summary>
    public class s_ImageRectangle
    {
        public short Left;
        public short Top;
        public short Right;
        public short Bottom;
        public short Width;
        public short Height;

        public s_ImageRectangle()
        {
        }

        public s_ImageRectangle(short left, short top, short right, short bottom, short width, short height)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Copies all six fields, Width and Height included, so this rectangle matches rect even
        /// where those do not agree with its edges.
        /// </summary>
        public void Assign(s_ImageRectangle rect)
        {
            Left = rect.Left;
            Top = rect.Top;
            Right = rect.Right;
            Bottom = rect.Bottom;
            Width = rect.Width;
            Height = rect.Height;
        }
    }
}
