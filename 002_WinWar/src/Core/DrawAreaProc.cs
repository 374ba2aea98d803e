/*
 * Grows the shared draw area VideoProc.V_DRAW_AREA so it also covers a given rectangle, and keeps
 * its Width and Height in step.
 */
using WinWar.Core.VideoSystem;

namespace WinWar.Core
{
    internal class DrawAreaProc
    {
        internal static void sub_328C0(s_ImageRectangle rect)
        {
            if (rect.Left < VideoProc.V_DRAW_AREA.Left)
            {
                VideoProc.V_DRAW_AREA.Left = rect.Left;
            }

            if (rect.Top < VideoProc.V_DRAW_AREA.Top)
            {
                VideoProc.V_DRAW_AREA.Top = rect.Top;
            }

            if (rect.Right > VideoProc.V_DRAW_AREA.Right)
            {
                VideoProc.V_DRAW_AREA.Right = rect.Right;
            }

            if (rect.Bottom > VideoProc.V_DRAW_AREA.Bottom)
            {
                VideoProc.V_DRAW_AREA.Bottom = rect.Bottom;
            }

            // Right and Bottom are inclusive, so Left 10 and Right 19 give Width 10; the area only
            // grows and never shrinks.
            VideoProc.V_DRAW_AREA.Width = (short)(VideoProc.V_DRAW_AREA.Right - VideoProc.V_DRAW_AREA.Left + 1);
            VideoProc.V_DRAW_AREA.Height = (short)(VideoProc.V_DRAW_AREA.Bottom - VideoProc.V_DRAW_AREA.Top + 1);
        }
    }
}
