using System;

namespace WinWar.Game
{
    /// <summary>
    /// Upgrades: their cost, and starting one.
    /// </summary>
    internal class UpgradeProc
    {
        internal static int w_MakeUpgrade(int playerId, int type, ref int address)
        {
            throw new NotImplementedException();
        }

        internal static void w_StartUpgrading(s_Object obj, int type)
        {
            throw new NotImplementedException();
        }
    }
}
