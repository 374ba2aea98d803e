using System;

namespace WinWar.Game
{
    /// <summary>
    /// Costs and payment of what is built or trained, and the placing of roads and walls.
    /// </summary>
    internal class BuildingProc
    {
        internal static int[] V_GOLD_COST = new int[52];
        internal static int[] V_LUMBER_COST = new int[52];

        internal static string w_PayForBuilding(int playerId, bool isPaying, int type)
        {
            throw new NotImplementedException();
        }

        internal static void w_StartBuilding(s_Object obj, int type)
        {
            throw new NotImplementedException();
        }

        internal static bool w_BuildRoad(int x, int y)
        {
            throw new NotImplementedException();
        }

        internal static bool w_BuildWall(s_Object unit, int x, int y)
        {
            throw new NotImplementedException();
        }
    }
}
