using System;

namespace WinWar.Game
{
    /// <summary>
    /// The fog of war: each player's bit in the 64x64 visibility map.
    /// </summary>
    internal class VisibilityProc
    {
        internal static ushort[] V_VISIBILITY_PATTERN = new ushort[5];

        internal static void w_ResetVisibility()
        {
            throw new NotImplementedException();
        }

        internal static void sub_2E9C4(int x, int y, int playerId)
        {
            throw new NotImplementedException();
        }
    }
}
