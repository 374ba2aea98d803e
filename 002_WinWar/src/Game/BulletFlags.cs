using System;

namespace WinWar.Game
{
    /// <summary>
    /// MapControl draws only a bullet with neither of the two low bits set: a free slot is
    /// Inactive, and a new bullet is Active (the Unk2 bit) until its first step clears the bit.
    /// </summary>
    [Flags]
    public enum BulletFlags
    {
        Inactive = 1,
        Active = 2,
        Unk2 = 2
    }
}
