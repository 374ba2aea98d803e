using System;

namespace WinWar.Game
{
    /// <summary>
    /// MapControl draws a bullet whose Flags are 0x3, so Active and Unk2 are the two low bits.
    /// </summary>
    [Flags]
    public enum BulletFlags
    {
        Inactive = 0,

        Active = 1,

        Unk2 = 2
    }
}
