using System;
using WinWar.Core;

namespace WinWar.Game.ActionMenus
{
    /// <summary>
    /// The command menus of the left bar and what their buttons do.
    /// </summary>
    internal class ActionMenuProc
    {
        internal static byte[] V_ACTION_EFFECT = new byte[Enum.GetValues(typeof(e_Action)).Length];
        internal static int[] word_5A260 = new int[4];
        internal static int[] word_5A2B8 = new int[4];

        internal s_ActionMenuItem[] M_MENU_BTN;
        internal s_ActionMenu[] V_ACTION_MENUS;

        internal static bool w_DenyMenu(bool isUnit)
        {
            throw new NotImplementedException();
        }

        internal static bool w_CanCancelTraining(bool isUnit)
        {
            throw new NotImplementedException();
        }

        internal static bool w_IsCancelUpgAllowed(bool isUnit)
        {
            throw new NotImplementedException();
        }

        internal static bool sub_281AC(bool isUnit)
        {
            throw new NotImplementedException();
        }

        internal static void w_Cancel(int param)
        {
            throw new NotImplementedException();
        }

        internal static void w_SetMenuForSelection(int menu)
        {
            throw new NotImplementedException();
        }
    }
}
