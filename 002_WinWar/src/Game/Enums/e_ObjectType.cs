namespace WinWar.Game.Enums
{
    /// <summary>
    /// Object types, the values of s_Object.Type and the index of LeftBarProc.V_ICON_IDEXES.
    /// </summary>
    public enum e_ObjectType
    {
        e_ObjectType_Spider = 21,

        e_ObjectType_WaterElemental = 31,

        e_ObjectType_Scorpion = 24,

        e_ObjectType_Daemon = 28
    }
}
