/*
 * Keeps two 64-column map grids in step with objects: per-cell bits in the logic map and a
 * per-cell object reference in the object map. Structures fill or clear their whole
 * ObjectStats.V_SIZE footprint, while other objects occupy only the cell at MapX, MapY.
 */
using System;
using WinWar.Core;

namespace WinWar.Game
{
    class MapProc
    {
        /// <summary>
        /// 0047:025C
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_CreateStructure(s_Object obj)
        {
            // The cell index is y*64+x, and footprint cell (i,j) is cell + j*64 + i; a 2×2
            // structure at (10,5) fills 330, 331, 394 and 395.
            int cell = obj.MapY * 64 + obj.MapX;
            short width = ObjectStats.V_SIZE[obj.Type].X;
            short height = ObjectStats.V_SIZE[obj.Type].Y;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    LevelProc.V_LOGIC_MAP_PTR.SetPlayerStructure(obj.MapX + i, obj.MapY + j, obj.PlayerId);
                    LevelProc.V_OBJECT_MAP_PTR[cell + j * 64 + i] = obj;
                }
            }
        }

        /// <summary>
        /// 0058:0202*
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_RemoveObjectFromMap(s_Object obj)
        {
            int cell = obj.MapY * 64 + obj.MapX;
            LevelProc.V_LOGIC_MAP_PTR.ResetActive(obj.MapX, obj.MapY);
            // The cell is cleared only if it still holds this object, so an object already put
            // there in its place stays.
            if (LevelProc.V_OBJECT_MAP_PTR[cell] == obj)
            {
                LevelProc.V_OBJECT_MAP_PTR[cell] = null;
            }
        }

        /// <summary>
        /// 0058:0225
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_PutObjectToMap(s_Object obj)
        {
            int cell = obj.MapY * 64 + obj.MapX;
            LevelProc.V_LOGIC_MAP_PTR.SetActive(obj.MapX, obj.MapY);
            LevelProc.V_OBJECT_MAP_PTR[cell] = obj;
        }

        /// <summary>
        /// 0058:0196
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_RemoveStructFromMap(s_Object obj)
        {
            Point size = ObjectStats.V_SIZE[obj.Type].Clone();
            for (int i = 0; i < size.Y; i++)
            {
                for (int j = 0; j < size.X; j++)
                {
                    int x = obj.MapX + j;
                    int y = obj.MapY + i;
                    LevelProc.V_OBJECT_MAP_PTR[x, y] = null;
                    // Passes the complement of the owner's structure bits and the Structure flag,
                    // clearing those bits in each footprint cell.
                    LevelProc.V_LOGIC_MAP_PTR.ResetCell(x, y,
                        ~(LevelProc.V_LOGIC_MAP_PTR.V_PLAYER_OBJECT_BITS[obj.PlayerId] | LogicTypes.Structure));
                }
            }
        }
    }
}
