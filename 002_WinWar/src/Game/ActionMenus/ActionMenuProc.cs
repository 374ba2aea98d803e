using System;
using WinWar.Core;
using WinWar.Network;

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

        /// <summary>
        /// The game menu button under the command buttons; F10 (scan code 0x44) presses it too.
        /// </summary>
        internal s_ActionMenuItem[] M_MENU_BTN =
        {
            new s_ActionMenuItem { Hotkey = 0x44, OnClick = param => NetProc.w_NetSendCommand14(2), MsgText = "MENU (F10)" }
        };

        /// <summary>
        /// The command menu of each object's MenuItem.
        /// </summary>
        internal s_ActionMenu[] V_ACTION_MENUS =
        {
            new s_ActionMenu { ProcessProc = () => false, ItemsPtr = new s_ActionMenuItem[0] }
        };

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
