using System;
using WinWar.Core;
using WinWar.Network;
using WinWar.WIP.Game;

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
        /// The command menu of each object's MenuItem: 0 none, 1 and 2 the human and orc units;
        /// 57 while a target is picked and 58 while a building is placed, each with its cancel
        /// button.
        /// </summary>
        internal s_ActionMenu[] V_ACTION_MENUS = new s_ActionMenu[59];

        public ActionMenuProc()
        {
            for (int i = 0; i < V_ACTION_MENUS.Length; i++)
            {
                V_ACTION_MENUS[i] = new s_ActionMenu { ProcessProc = () => false, ItemsPtr = new s_ActionMenuItem[0] };
            }
            V_ACTION_MENUS[1] = w_UnitMenu(e_ICONS.e_ICONS_MoveH, e_ICONS.e_ICONS_Shiel0xd1, e_ICONS.e_ICONS_Swor0xd1);
            V_ACTION_MENUS[2] = w_UnitMenu(e_ICONS.e_ICONS_MoveO, e_ICONS.e_ICONS_Shield1O, e_ICONS.e_ICONS_Sword1O);
            V_ACTION_MENUS[57] = w_CancelMenu(param => NetProc.w_NetSendCommand8(0));
            V_ACTION_MENUS[58] = w_CancelMenu(param => NetProc.w_NetSendCommand5(0));
        }

        /// <summary>
        /// The default menu of an object's type.
        /// </summary>
        internal static byte w_GetObjectMenu(s_Object obj)
        {
            return (byte)(obj.Type < 32 ? 1 + (obj.Type & 1) : 0);
        }

        private static s_ActionMenu w_UnitMenu(e_ICONS move, e_ICONS stop, e_ICONS attack)
        {
            var items = new[]
            {
                new s_ActionMenuItem { ButtonIndex = 0, IconId = (int)move, Hotkey = 0x32, IsAllowProc = w_AllowMenu, OnClick = w_TargetOrder, Param = (int)e_Action.e_Action_Move, MsgText = "MOVE" },
                new s_ActionMenuItem { ButtonIndex = 1, IconId = (int)stop, Hotkey = 0x1F, IsAllowProc = w_AllowMenu, OnClick = w_Order, Param = (int)e_Action.e_Action_Stop, MsgText = "STOP" },
                new s_ActionMenuItem { ButtonIndex = 2, IconId = (int)attack, Hotkey = 0x1E, IsAllowProc = w_AllowMenu, OnClick = w_TargetOrder, Param = (int)e_Action.e_Action_Attack1, MsgText = "ATTACK" }
            };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        private static s_ActionMenu w_CancelMenu(SimpleArgDelegate onClick)
        {
            var items = new[]
            {
                new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_AllowMenu, OnClick = onClick, MsgText = "CANCEL" }
            };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        private static bool w_AllowMenu(bool isUnit)
        {
            return true;
        }

        /// <summary>
        /// An order that needs a target: the target mode picks it, then the order goes out.
        /// </summary>
        private static void w_TargetOrder(int action)
        {
            GameProc.V_ACTION = action;
            NetProc.w_NetSendCommand7();
        }

        /// <summary>
        /// An order without a target goes out at once.
        /// </summary>
        private static void w_Order(int action)
        {
            GameProc.V_ACTION = action;
            NetProc.w_NetSendCommand9(0, null, 0);
        }

        /// <summary>
        /// The button shows only on an object not yet built, whose menu holds nothing else.
        /// </summary>
        internal static bool w_DenyMenu(bool isUnit)
        {
            return false;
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

        /// <summary>
        /// Puts the selected objects of this side back on the menus of their types.
        /// </summary>
        internal static void w_Cancel(int param)
        {
            w_SetMenuForSelection(-1);
        }

        /// <summary>
        /// Shows the menu for the selected objects of this side, or with -1 the menu of each
        /// one's type.
        /// </summary>
        internal static void w_SetMenuForSelection(int menu)
        {
            for (s_Object obj = Selection.w_GetFisrtSelectedObject(); obj != null; obj = Selection.w_GetNextSelectedObject())
            {
                obj.MenuItem = menu < 0 ? w_GetObjectMenu(obj) : (byte)menu;
            }
            LeftBarProc.V_REFRESH_LEFTBAR = true;
        }
    }
}
