namespace WinWar.Core
{
    /// <summary>
    /// Cursor index into MouseProc's 16 cursors: Arrow is the start-up cursor (resource 265) and
    /// the other fifteen are resources 266 to 280 in this order. None and Empty name no cursor.
    /// </summary>
    public enum MouseTypes
    {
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

        None,

        Empty
    }
}
