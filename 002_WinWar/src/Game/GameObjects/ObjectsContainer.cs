using WinWar.Core;

namespace WinWar.Game.GameObjects
{
    /// <summary>
    /// Creates objects in the object pool.
    /// </summary>
    internal class ObjectsContainer
    {
        internal static byte V_SKELETON_DIRECTION;

        /// <summary>
        /// Puts a new object of the type and player in the first free pool slot (a corpse's only
        /// when no other is free), at pixel x, y
        /// (the top left of its cells), standing, at full health (a structure placed during play
        /// is an unbuilt site), on the map, in the draw order
        /// and in its player's counts, and explores the cells around it. Null when the pool is
        /// full.
        /// </summary>
        internal static s_Object w_CreateUnit(int x, int y, byte type, int playerId)
        {
            for (int i = 0; i < 2 * LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                ObjectFlags flags = LevelProc.V_OBJECTS_PTR[i % LevelProc.V_OBJECTS_PTR.Length].Flags;
                if ((flags & ObjectFlags.Inactive207) == 0 || (i < LevelProc.V_OBJECTS_PTR.Length && (flags & ObjectFlags.Corpse) != 0))
                {
                    continue;
                }
                i %= LevelProc.V_OBJECTS_PTR.Length;
                for (int b = 0; b < s_Object.SIZE; b++)
                {
                    LevelProc.V_OBJECTS_PTR.WriteByte(i * s_Object.SIZE + b, 0);
                }
                LevelProc.V_OBJECTS_PTR.WriteByte(i * s_Object.SIZE + 8, type);
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                obj.PlayerId = (byte)playerId;
                obj.PosX = (short)x;
                obj.PosY = (short)y;
                obj.MapX = (short)(x / 16);
                obj.MapY = (short)(y / 16);
                // A structure placed during play is a building site, to be built.
                bool isSite = type >= 32 && !LevelProc.V_IS_LEVEL_LOADING;
                obj.Health = isSite ? 1 : ObjectStats.V_HEALTH_MAX[type];
                obj.Flags = isSite ? 0 : ObjectFlags.AlreadyProduced;
                obj.ResponseTarget = null;
                obj.PlannedAction = new s_PlannedAction();
                obj.w_RefreshObjectType();
                if (obj.IsStructure())
                {
                    MapProc.w_CreateStructure(obj);
                }
                else
                {
                    MapProc.w_PutObjectToMap(obj);
                }
                LevelProc.SortedList.w_SortList_Add(obj);
                GameProc.w_AddNewObject(obj);
                VisibilityProc.sub_2E9C4(obj.MapX + ObjectStats.V_SIZE[type].X / 2, obj.MapY + ObjectStats.V_SIZE[type].Y / 2, playerId);
                obj.w_SetActionToDo(e_Action.e_Action_Stop);
                return obj;
            }
            return null;
        }

        /// <summary>
        /// A new unit on the nearest free cell around a structure of size at map cell x, y, or
        /// null when there is none within two cells.
        /// </summary>
        internal static s_Object w_Summon2(int mapX, int mapY, byte type, byte playerId, Point size)
        {
            for (int ring = 1; ring <= 2; ring++)
            {
                for (int y = mapY - ring; y < mapY + size.Y + ring; y++)
                {
                    for (int x = mapX - ring; x < mapX + size.X + ring; x++)
                    {
                        if (x >= 0 && y >= 0 && x < 64 && y < 64 && LevelProc.V_OBJECT_MAP_PTR[x, y] == null
                            && !LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(x, y, (LogicTypes)972))
                        {
                            return w_CreateUnit(x * 16, y * 16, type, playerId);
                        }
                    }
                }
            }
            return null;
        }
    }
}
