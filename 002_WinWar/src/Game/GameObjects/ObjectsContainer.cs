using System;
using WinWar.Core;

namespace WinWar.Game.GameObjects
{
    /// <summary>
    /// Creates objects in the object pool.
    /// </summary>
    internal class ObjectsContainer
    {
        internal static byte V_SKELETON_DIRECTION;

        internal static s_Object w_CreateUnit(int x, int y, byte type, int playerId)
        {
            throw new NotImplementedException();
        }

        internal static s_Object w_Summon2(int mapX, int mapY, byte type, byte playerId, Point size)
        {
            throw new NotImplementedException();
        }
    }
}
