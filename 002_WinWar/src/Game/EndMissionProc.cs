using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Each level's end conditions: the mission is won when the opponent has nothing left, and
    /// lost when the player has nothing left.
    /// </summary>
    public class EndMissionProc : BusinessUnit
    {
        private bool _isChecking;

        internal EndMissionProc(NetworkSession session) : base(session)
        {
        }

        /// <summary>
        /// Starts checking the end conditions of the level just loaded.
        /// </summary>
        internal void w_DetectEndMissionProc()
        {
            _isChecking = true;
        }

        /// <summary>
        /// Ends the checks; the state the caller set stands.
        /// </summary>
        internal void w_EndMission(bool isOver)
        {
            _isChecking = false;
            LevelProc.V_CHEAT_CODE &= ~(e_CheatCodes.e_CheatCodes_YoursTruly | e_CheatCodes.e_CheatCodes_CrushingDefeat);
        }

        /// <summary>
        /// Once a game cycle: a player with no units and no structures left has lost. The
        /// YoursTruly cheat wins the mission at once and CrushingDefeat loses it.
        /// </summary>
        internal void w_CheckEndMission()
        {
            if (!_isChecking)
            {
                return;
            }
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_CrushingDefeat) != 0 || GameProc.V_UNITS_CNT[0] + GameProc.V_STRUCTS_CNT[0] == 0)
            {
                w_EndMission(true);
                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_FailMission;
            }
            else if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_YoursTruly) != 0 || GameProc.V_UNITS_CNT[1] + GameProc.V_STRUCTS_CNT[1] == 0)
            {
                w_EndMission(true);
                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_WinMission;
            }
        }
    }
}
