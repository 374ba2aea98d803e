using System;

namespace WinWar.Game
{
    /// <summary>
    /// The frame around the map: its borders, and the bottom bar with its messages.
    /// </summary>
    internal class MapFrameProc
    {
        internal static string V_MAIN_MAP_MSG;
        internal static string V_OBJECT_MSG;
        internal static int word_5951C;

        internal static void w_PrepareScreenBorders()
        {
            throw new NotImplementedException();
        }

        internal static void w_DrawBottomBar(string text, int mode)
        {
            throw new NotImplementedException();
        }

        internal static void w_PrepareMessage(string text, int time)
        {
            throw new NotImplementedException();
        }
    }
}
