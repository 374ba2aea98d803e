using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// Places a finished wall piece on the map, and sets the map tile of a wall or road.
    /// </summary>
    internal class WallEntity
    {
        /// <summary>
        /// The wall bit of the player's side on the cell (the player's own walls, or the enemy's)
        /// in place of its reservation, and the wall's first tile at full hit points: 20 in the
        /// top 5 bits, as DamageProc.w_DoWallDamage counts them.
        /// </summary>
        internal void V_WALL_ROAD_PLACE_PROC(int x, int y, int playerId)
        {
            LevelProc.V_LOGIC_MAP_PTR.ResetCell(x, y, ~LogicTypes.BuildingWall);
            LevelProc.V_LOGIC_MAP_PTR.SetTypes(x, y, playerId == 0 ? LogicTypes.YourWall : LogicTypes.EnemyWall);
            w_SetMapTile(x, y, MapResources.word_5A442 | 20 << 11);
        }

        /// <summary>
        /// Sets the cell's map tile, and draws it when it is in the view, as DamageProc does.
        /// </summary>
        internal static void w_SetMapTile(int x, int y, int tile)
        {
            LevelProc.V_MAP_TILES[x, y] = (ushort)tile;
            int scrollX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            int scrollY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            if (x >= scrollX && y >= scrollY && x <= scrollX + 15 && y <= scrollY + 11)
            {
                MapResources.w_DrawMapCell(tile, x, y);
            }
        }
    }
}
