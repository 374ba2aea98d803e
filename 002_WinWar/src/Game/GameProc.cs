using System;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Runs a level: one cycle a tick until the state leaves e_GameStates_PlayMap.
    /// </summary>
    internal class GameProc : BusinessUnit
    {
        internal static int V_ACTION;
        internal static bool V_IS_INSIDE_GAME_CYCLE;
        internal static short V_PACKET_SPEED;
        internal static int V_PREV_GAME_SPEED;
        internal static int[] dword_51660 = new int[14];
        internal static Size[] V_SPRITE_SIZE = new Size[52];
        internal static s_Object[] V_TOWN_HALL_PTR = new s_Object[5];
        internal static int[] V_STRUCTS_CNT = new int[5];
        internal static int[] V_STRUCTS_CNT_2 = new int[5];
        internal static int[] V_TOWER_CNT = new int[5];
        internal static int[] V_MILL_CNT = new int[5];
        internal static int[] V_BLACKSMITH_CNT = new int[5];
        internal static int[] V_STABLES_CNT = new int[5];
        internal static int[] V_FARM_CNT = new int[5];
        internal static int[] V_BARRACK_CNT = new int[5];
        internal static int[] V_FOOD = new int[5];
        internal static int[] V_UNITS_CNT = new int[5];
        internal static int[] V_PEASANT_CNT = new int[5];
        internal static int[] V_NEUTRAL_UNIT_CNT = new int[5];
        internal static int[] V_MAGIC_UNIT_CNT = new int[5];

        private NetProc _netProc;
        private EndMissionProc _endMissionPage;
        private ActionProc _actionProc;
        private LeftBarProc _leftBarProc;

        internal GameProc(NetworkSession session, NetProc netProc, EndMissionProc endMissionPage, ActionProc actionProc, LeftBarProc leftBarProc) : base(session)
        {
            _netProc = netProc;
            _endMissionPage = endMissionPage;
            _actionProc = actionProc;
            _leftBarProc = leftBarProc;
        }

        internal void w_PlayGame()
        {
            throw new NotImplementedException();
        }

        internal void w_GameUnit_Unload()
        {
            throw new NotImplementedException();
        }

        internal static int w_Random(uint eax)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Counts a new object in its player's tallies.
        /// </summary>
        internal static void w_AddNewObject(s_Object obj)
        {
            CountObject(obj, 1);
            if ((obj.Type == 40 || obj.Type == 41) && V_TOWN_HALL_PTR[obj.PlayerId] == null)
            {
                V_TOWN_HALL_PTR[obj.PlayerId] = obj;
                LevelProc.V_COUNTERS.TownHallPos[obj.PlayerId].X = obj.MapX;
                LevelProc.V_COUNTERS.TownHallPos[obj.PlayerId].Y = obj.MapY;
            }
        }

        /// <summary>
        /// Adds delta to the tallies of the object's player that its type counts in: units,
        /// peasants, spellcasters and the others; structures, finished structures and each kind
        /// that the menus check, and the food that farms (4) and town halls (1) give.
        /// </summary>
        internal static void CountObject(s_Object obj, int delta)
        {
            int player = obj.PlayerId;
            int type = obj.Type;
            if (type < 32)
            {
                V_UNITS_CNT[player] += delta;
                if (type == 2 || type == 3)
                {
                    V_PEASANT_CNT[player] += delta;
                }
                else if (type >= 10 && type <= 13)
                {
                    V_MAGIC_UNIT_CNT[player] += delta;
                }
                else if (type >= 16)
                {
                    V_NEUTRAL_UNIT_CNT[player] += delta;
                }
                return;
            }
            V_STRUCTS_CNT[player] += delta;
            if ((obj.Flags & ObjectFlags.AlreadyProduced) != 0)
            {
                V_STRUCTS_CNT_2[player] += delta;
            }
            switch (type & ~1)
            {
                case 32:
                    V_FARM_CNT[player] += delta;
                    V_FOOD[player] += 4 * delta;
                    break;
                case 34:
                    V_BARRACK_CNT[player] += delta;
                    break;
                case 38:
                    V_TOWER_CNT[player] += delta;
                    break;
                case 40:
                    V_FOOD[player] += delta;
                    break;
                case 42:
                    V_MILL_CNT[player] += delta;
                    break;
                case 44:
                    V_STABLES_CNT[player] += delta;
                    break;
                case 46:
                    V_BLACKSMITH_CNT[player] += delta;
                    break;
            }
        }

        internal static void w_MakeConfirmationSound(s_Object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Puts the objects already in the pool, as a saved game has them, in the draw order.
        /// </summary>
        internal static void sub_2D058()
        {
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Lenght; i++)
            {
                if ((LevelProc.V_OBJECTS_PTR[i].Flags & ObjectFlags.Inactive207) == 0)
                {
                    LevelProc.SortedList.w_SortList_Add(LevelProc.V_OBJECTS_PTR[i]);
                }
            }
        }
    }
}
