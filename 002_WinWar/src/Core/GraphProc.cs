/*
 * Draws one-colour lines and rectangles with V_DRAW_COLOR straight into the byte buffer of
 * ParamsContainer.V_IMAGE_PTR, addressing pixel (x, y) at offset SizeX * y + x; nothing here clips
 * coordinates.
 */
using WinWar.Core.VideoSystem;

namespace WinWar.Core
{
    internal class GraphProc
    {
        internal static byte V_DRAW_COLOR;

        /// <summary>
        /// Outlines width by height pixels: x 2, y 3, width 4, height 5 draws rows 3 and 7 and
        /// columns 2 and 5, and writes each corner twice.
        /// </summary>
        internal static void w_DrawRect(int x, int y, int width, int height)
        {
            w_DrawLineHor(x, y, width);
            w_DrawLineHor(x, y + height - 1, width);

            w_DrawLineVert(x, y, height);
            w_DrawLineVert(x + width - 1, y, height);
        }

        internal static void w_DrawLineVert(int x, int y, int height)
        {
            ParamsContainer.V_IMAGE_PTR.BodyPtr.Position = ParamsContainer.V_IMAGE_PTR.SizeX * y + x;
            for (int i = 0; i < height; i++)
            {
                ParamsContainer.V_IMAGE_PTR.BodyPtr.WriteByte(V_DRAW_COLOR);
                // WriteByte has already advanced one byte, so adding SizeX - 1 lands on the same
                // column of the next row.
                ParamsContainer.V_IMAGE_PTR.BodyPtr.Position += ParamsContainer.V_IMAGE_PTR.SizeX - 1;
            }
        }

        internal static void w_DrawLineHor(int x, int y, int width)
        {
            ParamsContainer.V_IMAGE_PTR.BodyPtr.Position = ParamsContainer.V_IMAGE_PTR.SizeX * y + x;
            for (int i = 0; i < width; i++)
            {
                ParamsContainer.V_IMAGE_PTR.BodyPtr.WriteByte(V_DRAW_COLOR);
            }
        }

        internal static void w_DrawRectFill(int x, int y, int width, int height)
        {
            for (int i = 0; i < height; i++)
            {
                w_DrawLineHor(x, y + i, width);
            }
        }
    }
}
