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
        /// <summary>
        /// What each spell needs, by its action: 1 a target, 2 no check of the target, 4 a point
        /// on the ground will do, 8 the target must be a unit. The other spells are cast where the
        /// caster stands.
        /// </summary>
        internal static byte[] V_ACTION_EFFECT = new byte[Enum.GetValues(typeof(e_Action)).Length];

        static ActionMenuProc()
        {
            V_ACTION_EFFECT[(int)e_Action.e_Action_Healing] = 1 | 8;
            V_ACTION_EFFECT[(int)e_Action.e_Action_FarSeeing] = 1 | 4;
            V_ACTION_EFFECT[(int)e_Action.e_Action_Invisibility] = 1 | 8;
            V_ACTION_EFFECT[(int)e_Action.e_Action_UnholyArmor] = 1 | 8;
            V_ACTION_EFFECT[(int)e_Action.e_Action_RainOfFire] = 1 | 4;
            V_ACTION_EFFECT[(int)e_Action.e_Action_CloudOfPosion] = 1 | 4;
        }
        internal static int[] word_5A260 = new int[4];
        internal static int[] word_5A2B8 = new int[4];

        /// <summary>
        /// The game menu button under the command buttons; F10 (scan code 0x44) presses it too.
        /// </summary>
        internal s_ActionMenuItem[] M_MENU_BTN =
        {
            new s_ActionMenuItem { Hotkey = 0x44, OnClick = param => NetProc.w_NetSendCommand14(8), MsgText = "MENU (F10)" }
        };

        /// <summary>
        /// The command menu of each object's MenuItem: 0 other structures, 1 and 2 the human and
        /// orc units, 3 and 4 their barracks, 5 and 6 their town halls, 7 and 8 their workers,
        /// 9 and 10 what the workers build, 11 and 12 their blacksmiths, 13 and 14 the conjurer
        /// and the warlock; 57 while a target is picked and 58 while a building is placed, each
        /// with its cancel button. A structure's menu also has the cancel button of its unbuilt
        /// site.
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
            V_ACTION_MENUS[3] = w_TrainMenu(w_TrainItem(0, 0, 0x21, Strings.aFootman), w_TrainItem(1, 8, 0x1E, Strings.aArcher));
            V_ACTION_MENUS[4] = w_TrainMenu(w_TrainItem(0, 1, 0x22, Strings.aGrunt_0), w_TrainItem(1, 9, 0x1F, Strings.aSpearman));
            V_ACTION_MENUS[5] = w_TrainMenu(w_TrainItem(0, 2, 0x19, Strings.aPeasant_0));
            V_ACTION_MENUS[6] = w_TrainMenu(w_TrainItem(0, 3, 0x19, Strings.aPeon_0));
            V_ACTION_MENUS[7] = w_WorkerMenu(V_ACTION_MENUS[1], 9);
            V_ACTION_MENUS[8] = w_WorkerMenu(V_ACTION_MENUS[2], 10);
            V_ACTION_MENUS[9] = w_BuildMenu(e_ICONS.e_ICONS_FarmH, e_ICONS.e_ICONS_BarracksH, e_ICONS.e_ICONS_TownHallH, e_ICONS.e_ICONS_BlacksmithH, 0);
            V_ACTION_MENUS[10] = w_BuildMenu(e_ICONS.e_ICONS_FarmO, e_ICONS.e_ICONS_BarracksO, e_ICONS.e_ICONS_TownHallO, e_ICONS.e_ICONS_BlacksmithH + 1, 1);
            V_ACTION_MENUS[11] = w_UpgradeMenu(e_ICONS.e_ICONS_Swor0xd1, e_ICONS.e_ICONS_Shiel0xd1);
            V_ACTION_MENUS[12] = w_UpgradeMenu(e_ICONS.e_ICONS_Sword1O, e_ICONS.e_ICONS_Shield1O);
            V_ACTION_MENUS[13] = w_SpellMenu(V_ACTION_MENUS[1], w_SpellItem(3, e_Action.e_Action_SummonScorpions, e_ICONS.e_ICONS_Scorpion, 0x18, "SUMMON SCORPIONS"),
                w_SpellItem(4, e_Action.e_Action_RainOfFire, e_ICONS.e_ICONS_RainOfFire, 0x13, "RAIN OF FIRE"), w_SpellItem(5, e_Action.e_Action_SummonWaterElemental, e_ICONS.e_ICONS_WaterElemental, 0x12, "SUMMON ELEMENTAL"));
            V_ACTION_MENUS[14] = w_SpellMenu(V_ACTION_MENUS[2], w_SpellItem(3, e_Action.e_Action_SummonSpiders, e_ICONS.e_ICONS_Spider, 0x19, "SUMMON SPIDERS"),
                w_SpellItem(4, e_Action.e_Action_CloudOfPosion, e_ICONS.e_ICONS_CloudOfPosion, 0x26, "CLOUD OF POISON"), w_SpellItem(5, e_Action.e_Action_SummonDaemon, e_ICONS.e_ICONS_Daemon, 0x20, "SUMMON DAEMON"));
            foreach (int menu in new[] { 0, 3, 4, 5, 6, 11, 12 })
            {
                var items = new s_ActionMenuItem[V_ACTION_MENUS[menu].ItemsCount + 1];
                V_ACTION_MENUS[menu].ItemsPtr.CopyTo(items, 0);
                items[items.Length - 1] = new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_DenyMenu, OnClick = param => NetProc.w_NetSendCommand10(Selection.w_GetFisrtSelectedObject()), MsgText = "CANCEL" };
                V_ACTION_MENUS[menu].ItemsPtr = items;
                V_ACTION_MENUS[menu].ItemsCount = items.Length;
            }
            V_ACTION_MENUS[57] = w_CancelMenu(param => NetProc.w_NetSendCommand8(0));
            V_ACTION_MENUS[58] = w_CancelMenu(param => NetProc.w_NetSendCommand5(0));
        }

        /// <summary>
        /// The default menu of an object's type.
        /// </summary>
        internal static byte w_GetObjectMenu(s_Object obj)
        {
            switch (obj.Type & ~1)
            {
                case 34:
                    return (byte)(3 + (obj.Type & 1));
                case 40:
                    return (byte)(5 + (obj.Type & 1));
                case 2:
                    return (byte)(7 + (obj.Type & 1));
                case 46:
                    return (byte)(11 + (obj.Type & 1));
                case 10:
                    return (byte)(13 + (obj.Type & 1));
                default:
                    return (byte)(obj.Type < 32 ? 1 + (obj.Type & 1) : 0);
            }
        }

        /// <summary>
        /// The button that trains a unit of the type, with its hot key (a scan code); the icon is
        /// the one the left bar shows for the type.
        /// </summary>
        private static s_ActionMenuItem w_TrainItem(int button, int type, int hotkey, string name)
        {
            return new s_ActionMenuItem { ButtonIndex = button, IconId = type < 2 ? type : type + 2, Hotkey = hotkey, IsAllowProc = w_CanTrain, OnClick = param => NetProc.w_NetSendCommand12((byte)param), Param = type, field_D = 1, MsgText = "TRAIN " + name.ToUpper() };
        }

        /// <summary>
        /// The training buttons of a structure, and the cancel button while it trains.
        /// </summary>
        private static s_ActionMenu w_TrainMenu(params s_ActionMenuItem[] trainItems)
        {
            var items = new s_ActionMenuItem[trainItems.Length + 1];
            trainItems.CopyTo(items, 0);
            items[trainItems.Length] = new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_CanCancelTraining, OnClick = param => NetProc.w_NetSendCommand13(), MsgText = "CANCEL" };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        private static bool w_CanTrain(bool isUnit)
        {
            return !w_CanCancelTraining(isUnit) && !w_IsCancelUpgAllowed(isUnit);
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

        /// <summary>
        /// A worker's menu: the unit buttons, harvest, and the menu of what it builds.
        /// </summary>
        private static s_ActionMenu w_WorkerMenu(s_ActionMenu unitMenu, int buildMenu)
        {
            var items = new s_ActionMenuItem[unitMenu.ItemsCount + 2];
            unitMenu.ItemsPtr.CopyTo(items, 0);
            items[unitMenu.ItemsCount] = new s_ActionMenuItem { ButtonIndex = 3, IconId = (int)e_ICONS.e_ICONS_Harvest, Hotkey = 0x23, IsAllowProc = w_AllowMenu, OnClick = w_TargetOrder, Param = (int)e_Action.e_Action_Harvest, MsgText = "HARVEST" };
            items[unitMenu.ItemsCount + 1] = new s_ActionMenuItem { ButtonIndex = 4, IconId = (int)e_ICONS.e_ICONS_BuildBasic, Hotkey = 0x30, IsAllowProc = w_AllowMenu, OnClick = w_SetMenuForSelection, Param = buildMenu, MsgText = "BUILD" };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        /// <summary>
        /// What a worker of the race builds: a farm, barracks, a town hall, a blacksmith and roads,
        /// each placed through the building mode; cancel goes back.
        /// </summary>
        private static s_ActionMenu w_BuildMenu(e_ICONS farm, e_ICONS barracks, e_ICONS townHall, e_ICONS blacksmith, int race)
        {
            var items = new[]
            {
                new s_ActionMenuItem { ButtonIndex = 0, IconId = (int)farm, Hotkey = 0x21, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = 32 + race, field_D = 1, MsgText = "BUILD FARM" },
                new s_ActionMenuItem { ButtonIndex = 1, IconId = (int)barracks, Hotkey = 0x30, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = 34 + race, field_D = 1, MsgText = "BUILD BARRACKS" },
                new s_ActionMenuItem { ButtonIndex = 2, IconId = (int)townHall, Hotkey = 0x14, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = 40 + race, field_D = 1, MsgText = "BUILD TOWN HALL" },
                new s_ActionMenuItem { ButtonIndex = 3, IconId = (int)blacksmith, Hotkey = 0x1F, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = 46 + race, field_D = 1, MsgText = "BUILD SMITH" },
                new s_ActionMenuItem { ButtonIndex = 4, IconId = (int)e_ICONS.e_ICONS_Road, Hotkey = 0x13, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = 52, field_D = 1, MsgText = "BUILD ROAD" },
                new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_AllowMenu, OnClick = w_Cancel, MsgText = "CANCEL" }
            };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        /// <summary>
        /// A blacksmith's research: weapons and armor, and the cancel button while it researches.
        /// </summary>
        private static s_ActionMenu w_UpgradeMenu(e_ICONS weapons, e_ICONS armor)
        {
            var items = new[]
            {
                new s_ActionMenuItem { ButtonIndex = 0, IconId = (int)weapons, Hotkey = 0x11, IsAllowProc = w_CanTrain, OnClick = w_Upgrade, Param = 0, field_D = 2, MsgText = "UPGRADE WEAPONS" },
                new s_ActionMenuItem { ButtonIndex = 1, IconId = (int)armor, Hotkey = 0x1E, IsAllowProc = w_CanTrain, OnClick = w_Upgrade, Param = 9, field_D = 2, MsgText = "UPGRADE ARMOR" },
                new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_IsCancelUpgAllowed, OnClick = param => NetProc.w_NetSendCommand13(), MsgText = "CANCEL" }
            };
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        /// <summary>
        /// A spellcaster's menu: the unit buttons and its spells.
        /// </summary>
        private static s_ActionMenu w_SpellMenu(s_ActionMenu unitMenu, params s_ActionMenuItem[] spells)
        {
            var items = new s_ActionMenuItem[unitMenu.ItemsCount + spells.Length];
            unitMenu.ItemsPtr.CopyTo(items, 0);
            spells.CopyTo(items, unitMenu.ItemsCount);
            return new s_ActionMenu { ProcessProc = () => false, ItemsCount = items.Length, ItemsPtr = items };
        }

        private static s_ActionMenuItem w_SpellItem(int button, e_Action spell, e_ICONS icon, int hotkey, string text)
        {
            return new s_ActionMenuItem { ButtonIndex = button, IconId = (int)icon, Hotkey = hotkey, IsAllowProc = w_AllowMenu, OnClick = w_CastOrder, Param = (int)spell, MsgText = text };
        }

        /// <summary>
        /// A spell that needs a target goes through the target mode; any other is cast at once.
        /// </summary>
        private static void w_CastOrder(int spell)
        {
            if ((V_ACTION_EFFECT[spell] & 1) != 0)
            {
                w_TargetOrder(spell);
            }
            else
            {
                w_Order(spell);
            }
        }

        private static void w_Upgrade(int type)
        {
            NetProc.w_NetSendCommand11((byte)type);
        }

        private static void w_Build(int type)
        {
            NetProc.w_NetSendCommand4((byte)type);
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

        /// <summary>
        /// True while the selected structure trains.
        /// </summary>
        internal static bool w_CanCancelTraining(bool isUnit)
        {
            s_Object obj = Selection.w_GetFisrtSelectedObject();
            return obj != null && obj.CurrentAction == e_Action.e_Action_Train;
        }

        /// <summary>
        /// True while the selected structure researches.
        /// </summary>
        internal static bool w_IsCancelUpgAllowed(bool isUnit)
        {
            s_Object obj = Selection.w_GetFisrtSelectedObject();
            return obj != null && obj.CurrentAction == e_Action.e_Action_Upgrade;
        }

        /// <summary>
        /// True while the selected structure trains or researches.
        /// </summary>
        internal static bool sub_281AC(bool isUnit)
        {
            return w_CanCancelTraining(isUnit) || w_IsCancelUpgAllowed(isUnit);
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
