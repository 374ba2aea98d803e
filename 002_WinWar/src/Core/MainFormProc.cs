using System;

namespace WinWar.Core
{
    /// <summary>
    /// Sets up and restores the DOS screen mode and the mouse around the game.
    /// </summary>
    internal class MainFormProc
    {
        internal static void sub_33764()
        {
            throw new NotImplementedException();
        }

        internal static void sub_337D0()
        {
            throw new NotImplementedException();
        }

        internal static void sub_34380(int mode)
        {
            throw new NotImplementedException();
        }
    }
}
