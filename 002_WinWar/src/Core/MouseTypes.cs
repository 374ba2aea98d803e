namespace WinWar.Core
{
    /// <summary>
    /// Cursor index into the cursors read from the data file.
    /// </summary>
    public enum MouseTypes
    {
        None,

        Arrow,

        Deny,

        TargetYellow,

        TargetRed,

        TargetGreen,

        Info,

        Selection,

        Wait,

        Up,

        RightUp,

        Right,

        RightDown,

        Down,

        LeftDown,

        Left,

        LeftUp,

        Empty
    }
}
