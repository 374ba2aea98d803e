/*
 * Flag bits 0x4000 and 0x8000, the top two bits of a 16-bit value.
 */
using System;

namespace WinWar.Game.GameObjects
{
    [Flags]
    public enum PlannedActionFlagsEnum
    {
        Unknown4 = 0x4000, 
        
        PlanAttack = 0x8000 
    }
}
