namespace WinWar.Core
{
    /// <summary>
    /// Set up and put back the DOS screen mode and mouse around the game. There are no DOS screen
    /// modes on this platform: the platform's display is set up before the game starts, so there
    /// is nothing to set or put back.
    /// </summary>
    internal class MainFormProc
    {
        internal static void sub_33764()
        {
        }

        internal static void sub_337D0()
        {
        }

        internal static void sub_34380(int mode)
        {
        }
    }
}
