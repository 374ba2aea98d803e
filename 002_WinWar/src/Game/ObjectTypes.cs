namespace WinWar.Game
{
    /// <summary>
    /// Object type bounds compared against s_Object.Type: the types from Mud on are structures
    /// (farm, barracks, ... gold mine in LeftBarProc.V_ICON_IDEXES).
    /// </summary>
    internal static class ObjectTypes
    {
        public const byte Mud = 32;
    }
}
