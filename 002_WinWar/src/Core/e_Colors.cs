namespace WinWar.Core
{
    /// <summary>
    /// The plain colours the minimap draws with.
    /// </summary>
    public enum e_Colors
    {
        e_Colors_Black,

        e_Colors_Gray,

        e_Colors_Green,

        e_Colors_Red
    }
}
