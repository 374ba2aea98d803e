/*
 * Level bits that combine, so objectives and mode flags share one value: ObjectiveBuildFarms |
 * ObjectiveKillAllEnemies gives 3.
 */
using System;

namespace WinWar.Core.Core
{
    [Flags]
    public enum LevelFlagsEnum
    {
        ObjectiveBuildFarms = 1,

        ObjectiveKillAllEnemies = 2,

        ObjectiveSaveHeroes = 4,

        U8 = 8,

        ObjectiveCaptureBuilding = 0x10, 

        MultiplayerGame = 32,

        AiAttackWithDelay = 64,

        ObjectiveFindExit = 128
    }
}
