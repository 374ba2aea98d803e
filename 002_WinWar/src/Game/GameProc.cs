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

        internal static void w_AddNewObject(s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal static void w_MakeConfirmationSound(s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal static void sub_2D058()
        {
            throw new NotImplementedException();
        }
    }
}
