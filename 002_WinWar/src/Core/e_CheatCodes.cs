using System;

namespace WinWar.Core
{
    /// <summary>
    /// One bit per cheat. The bits of 0xA4000000 (CorwinOfAmber, HurryUpGuys and SallyShears) are
    /// the ones LevelProc keeps from one mission to the next. Unsigned, so that a set with the top
    /// bit compares as the larger.
    /// </summary>
    [Flags]
    public enum e_CheatCodes : uint
    {
        e_CheatCodes_PotOfGold = 1,

        e_CheatCodes_EyeOfNewt = 2,

        e_CheatCodes_IronForge = 4,

        e_CheatCodes_ThereCanBeOnlyOne = 8,

        e_CheatCodes_YoursTruly = 0x10,

        e_CheatCodes_CrushingDefeat = 0x20,

        e_CheatCodes_IdesOfMarch = 0x40,

        e_CheatCodes_SallyShears = 0x4000000,

        e_CheatCodes_HurryUpGuys = 0x20000000,

        e_CheatCodes_CorwinOfAmber = 0x80000000
    }
}
