using System;
using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// Tile flags are one bit each in 16 bits, so a tile can be a road, a unit and the start of a
    /// route at once.
    /// </summary>
    [Flags]
    public enum LogicTypes
    {
        Nothing = 0,
        
        YourRoad = 1,
        
        EnemyRoad = 2,
        
        YourWall = 4,
        
        EnemyWall = 8,
        
        BuildingWall = 0x10, 
        
        ExitPoint = 0x20, 
        
        U7 = 0x40, 
        
        Forest = 0x80, 
        
        Unit = 0x100, 
        
        Structure = 0x200, 
        
        U13 = 0x400, 
        
        EnemyObject = 0x800, 
        
        PlayerObject = 0x1000, 
        
        StartOfRoute = 0x2000, 
        
        U17 = 0x4000, 
        
        UnreachableDirectRoute = 0x8000, 
        
        /// <summary>
        /// This is 0x2000 | 0x4000 | 0x8000 = 0xE000, the top three bits. Use it to mask or clear
        /// all route bits together.
        /// </summary>
        RouteData = LogicTypes.StartOfRoute | LogicTypes.U17 | LogicTypes.UnreachableDirectRoute,

        e_Unk1 = LogicTypes.YourRoad,

        e_Unk2 = LogicTypes.EnemyRoad,

        e_Unk4 = LogicTypes.YourWall,

        e_Unk8 = LogicTypes.EnemyWall,

        CobbledRoad = LogicTypes.YourRoad | LogicTypes.EnemyRoad,

        /// <summary>
        /// A wall of either side, or a cell reserved for a wall being built.
        /// </summary>
        Wall = LogicTypes.YourWall | LogicTypes.EnemyWall | LogicTypes.BuildingWall,

        /// <summary>
        /// 12 is 4 | 8, the two wall bits.
        /// </summary>
        LogicType12 = LogicTypes.YourWall | LogicTypes.EnemyWall,

        /// <summary>
        /// Every bit but the wall bits: a mask that clears a wall from a cell.
        /// </summary>
        LogicAccessTile = ~LogicType12
    }
}
