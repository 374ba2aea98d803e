using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// Places a finished wall piece on the map.
    /// </summary>
    internal class WallEntity
    {
        /// <summary>
        /// The wall bit of the player's side on the cell: the player's own walls, or the enemy's.
        /// </summary>
        internal void V_WALL_ROAD_PLACE_PROC(int x, int y, int playerId)
        {
            LevelProc.V_LOGIC_MAP_PTR.SetTypes(x, y, playerId == 0 ? LogicTypes.YourWall : LogicTypes.EnemyWall);
        }
    }
}
