using System;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Game;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Plans, animates and ends the actions of objects.
    /// </summary>
    public class ActionProc : BusinessUnit
    {
        internal static int V_CUR_ACTION;
        internal static short V_WIND_DIRECTION_X;
        internal static short V_WIND_DIRECTION_Y;
        internal static e_AiAction[] byte_55264 = new e_AiAction[Enum.GetValues(typeof(e_Action)).Length];

        internal DamageProc _damage;
        private EndMissionProc _endMissionPage;

        public ActionProc(NetworkSession session, EndMissionProc endMissionPage) : base(session)
        {
            _endMissionPage = endMissionPage;
            _damage = new DamageProc(this);
        }

        internal static void w_PerformActionPlan(s_Object obj, int y, s_Object target, int x, e_Action action)
        {
            throw new NotImplementedException();
        }

        internal static void w_AnimanteAction(s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal static void sub_260C8(int x, int y, s_Object target, e_Action action)
        {
            throw new NotImplementedException();
        }

        internal void w_DestroyObject(s_Object obj)
        {
            throw new NotImplementedException();
        }

        internal void w_CancelBuilding(s_Object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes the object out of its player's tallies, and out of the town hall slot.
        /// </summary>
        internal void sub_13C84(s_Object obj)
        {
            GameProc.CountObject(obj, -1);
            if (GameProc.V_TOWN_HALL_PTR[obj.PlayerId] == obj)
            {
                GameProc.V_TOWN_HALL_PTR[obj.PlayerId] = null;
            }
        }
    }
}
