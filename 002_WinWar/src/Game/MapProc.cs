using System;
using WinWar.Core;

namespace WinWar.Game
{
    class MapProc
    {
        /// <summary>
        /// 0047:025C
        /// </summary>
        /// <param name="ecx"></param>
        internal static void w_CreateStructure(s_Object ecx)
        {
            // Fills a V_SIZE.X by V_SIZE.Y block of cells from the top-left cell, marking each
            // cell with the owner and the structure; the grid is 64 cells wide.
            int ebp = ecx.MapY * 64 + ecx.MapX;
            short si = ObjectStats.V_SIZE[ecx.Type].X;
            short dx = ObjectStats.V_SIZE[ecx.Type].Y;
            for (int i = 0; i < si; i++)
            {
                for (int j = 0; j < dx; j++)
                {
                    LevelProc.V_LOGIC_MAP_PTR.SetPlayerStructure(ecx.MapX + i, ecx.MapY + j, ecx.PlayerId);
                    LevelProc.V_OBJECT_MAP_PTR[ebp + j * 64 + i] = ecx;
                }
            }
        }

        /// <summary>
        /// 0058:0202*
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_RemoveObjectFromMap(s_Object obj)
        {
            int esi = obj.MapY * 64 + obj.MapX;
            LevelProc.V_LOGIC_MAP_PTR.ResetActive(obj.MapX, obj.MapY);
            // Clears the cell only if it still holds this object, so an object placed there later
            // is not erased.
            if (LevelProc.V_OBJECT_MAP_PTR[esi] == obj)
            {
                LevelProc.V_OBJECT_MAP_PTR[esi] = null;
            }
        }

        /// <summary>
        /// 0058:0225
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_PutObjectToMap(s_Object obj)
        {
            int eax = obj.MapY * 64 + obj.MapX;
            LevelProc.V_LOGIC_MAP_PTR.SetActive(obj.MapX, obj.MapY);
            LevelProc.V_OBJECT_MAP_PTR[eax] = obj;
        }

        /// <summary>
        /// 0058:0196
        /// </summary>
        /// <param name="obj"></param>
        internal static void w_RemoveStructFromMap(s_Object obj)
        {
            // Clears the whole footprint, removing the owner's object bit and the Structure bit
            // from each cell's logic flags.
            Point dl = ObjectStats.V_SIZE[obj.Type].Clone();
            for (int i = 0; i < dl.Y; i++)
            {
                for (int j = 0; j < dl.X; j++)
                {
                    int x = obj.MapX + j;
                    int y = obj.MapY + i;
                    LevelProc.V_OBJECT_MAP_PTR[x, y] = null;
                    LevelProc.V_LOGIC_MAP_PTR.ResetCell(x, y,
                        ~(LevelProc.V_LOGIC_MAP_PTR.V_PLAYER_OBJECT_BITS[obj.PlayerId] | LogicTypes.Structure));
                }
            }
        }
    }
}
