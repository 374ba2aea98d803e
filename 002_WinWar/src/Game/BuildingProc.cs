using WinWar.Core;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Costs and payment of what is built or trained, and the placing of roads and walls.
    /// </summary>
    internal class BuildingProc
    {
        /// <summary>
        /// Gold and lumber in tens, by the type built or trained: the units, the structures, then
        /// 52 the road and 53 the wall. The values are plain ones.
        /// </summary>
        internal static int[] V_GOLD_COST = new int[54];
        internal static int[] V_LUMBER_COST = new int[54];

        /// <summary>
        /// The steps of a training; each step takes two game cycles.
        /// </summary>
        private const byte TRAINING_STEPS = 20;

        static BuildingProc()
        {
            for (int type = 0; type < 32; type++)
            {
                V_GOLD_COST[type] = 40;
            }
            for (int type = 32; type < 50; type++)
            {
                V_GOLD_COST[type] = 60;
                V_LUMBER_COST[type] = 40;
            }
            V_GOLD_COST[52] = 5;
            V_GOLD_COST[53] = 10;
        }

        /// <summary>
        /// Pays for the type, or with isPaying false pays it back. Null when paid; otherwise what
        /// is short, and nothing is paid.
        /// </summary>
        internal static string w_PayForBuilding(int playerId, bool isPaying, int type)
        {
            uint gold = (uint)(V_GOLD_COST[type] * 10);
            uint lumber = (uint)(V_LUMBER_COST[type] * 10);
            if (!isPaying)
            {
                LevelProc.V_LEVEL_DATA.V_GOLD[playerId] += gold;
                LevelProc.V_LEVEL_DATA.V_LUMBER[playerId] += lumber;
                return null;
            }
            if (LevelProc.V_LEVEL_DATA.V_GOLD[playerId] < gold)
            {
                return "Not enough gold";
            }
            if (LevelProc.V_LEVEL_DATA.V_LUMBER[playerId] < lumber)
            {
                return "Not enough lumber";
            }
            if (type < 32 && GameProc.V_UNITS_CNT[playerId] + LevelProc.V_COUNTERS.V_BUILDING_OBJECTS[playerId] >= GameProc.V_FOOD[playerId])
            {
                return "Not enough food (build more farms)";
            }
            LevelProc.V_LEVEL_DATA.V_GOLD[playerId] -= gold;
            LevelProc.V_LEVEL_DATA.V_LUMBER[playerId] -= lumber;
            return null;
        }

        /// <summary>
        /// The structure starts training a unit of the type, once it is paid for.
        /// </summary>
        internal static void w_StartBuilding(s_Object obj, int type)
        {
            if (obj == null || !obj.IsStructure() || obj.CurrentAction == e_Action.e_Action_Train)
            {
                return;
            }
            string error = w_PayForBuilding(obj.PlayerId, true, type);
            if (error != null)
            {
                if (obj.PlayerId == 0)
                {
                    MapFrameProc.w_PrepareMessage(error, 36);
                }
                return;
            }
            LevelProc.V_COUNTERS.V_BUILDING_OBJECTS[obj.PlayerId]++;
            ((s_Structure)obj).w_StartWork(type, TRAINING_STEPS, e_Action.e_Action_Train);
        }

        /// <summary>
        /// A piece of the current player's road on the cell, shown at once.
        /// </summary>
        internal static bool w_BuildRoad(int x, int y)
        {
            LevelProc.V_LOGIC_MAP_PTR.SetTypes(x, y, RoadEntity.word_51DCA[NetProc.V_CURRENT_PLAYER]);
            WallEntity.w_SetMapTile(x, y, RoadEntity.V_ROAD_TILE);
            return true;
        }

        /// <summary>
        /// The structure that ordered it builds a wall on the cell, reserved meanwhile; ActionTrain
        /// places it when done.
        /// </summary>
        internal static bool w_BuildWall(s_Object unit, int x, int y)
        {
            unit.BuildingX = (byte)x;
            unit.BuildingY = (byte)y;
            LevelProc.V_LOGIC_MAP_PTR.SetTypes(x, y, LogicTypes.BuildingWall);
            ((s_Structure)unit).w_StartWork(53, TRAINING_STEPS, e_Action.e_Action_Train);
            return true;
        }
    }
}
