namespace WinWar.Core.Core.Events
{
    /// <summary>
    /// Keyboard is 0 and values 1 to 3 are unused. Timer, MouseMove and DoubleClick continue after
    /// RightButtonUp as 8, 9 and 10,
    /// and MouseWheel is 11.
    /// </summary>
    public enum ListenerTypeEnum
    {
        Keyboard,

        LeftButtonDown = 4,
        LeftButtonUp = 5,
        RightButtonDown = 6,
        RightButtonUp = 7,

        Timer,
        MouseMove,
        DoubleClick,

        MouseWheel
    }
}
