using System;
using WinWar.Core.Common;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// The score screen after a level.
    /// </summary>
    internal class LevelOuttro : BusinessUnit
    {
        private NetProc _netProc;

        internal LevelOuttro(NetworkSession session, NetProc netProc) : base(session)
        {
            _netProc = netProc;
        }

        internal void w_LevelOuttro_Show()
        {
            throw new NotImplementedException();
        }

        internal static void sub_2FA24()
        {
            throw new NotImplementedException();
        }
    }
}
