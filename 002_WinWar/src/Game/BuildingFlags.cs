/*
 * Bit flags combined by OR; AiProc holds two such values in word_51DE6.
 */
using System;

namespace WinWar.Game
{
    [Flags]
    public enum BuildingFlags
    {
        IsBuilding = 1,

        Building = 2,

        Cancel = 4,

        Energized = 8,

        Unknown100 = 0x100,

        Unknown200 = 0x200
    }
}
