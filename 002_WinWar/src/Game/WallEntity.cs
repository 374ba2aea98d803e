using System;

namespace WinWar.Game
{
    /// <summary>
    /// Places a finished wall piece on the map.
    /// </summary>
    internal class WallEntity
    {
        internal void V_WALL_ROAD_PLACE_PROC(int x, int y, int playerId)
        {
            throw new NotImplementedException();
        }
    }
}
