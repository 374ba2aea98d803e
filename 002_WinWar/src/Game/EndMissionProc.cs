using System;
using WinWar.Core.Common;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Checks each level's end conditions and ends the mission.
    /// </summary>
    public class EndMissionProc : BusinessUnit
    {
        internal EndMissionProc(NetworkSession session) : base(session)
        {
        }

        internal void w_DetectEndMissionProc()
        {
            throw new NotImplementedException();
        }

        internal void w_EndMission(bool isWin)
        {
            throw new NotImplementedException();
        }
    }
}
