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
        /// 9 and 10 the basic structures the workers build, 11 and 12 their blacksmiths, 13 and 14
        /// the conjurer and the warlock, 15 and 16 the advanced structures the workers build, 17
        /// and 18 the church and the temple, 19 and 20 their towers, 21 and 22 their mills, 23 and
        /// 24 the stables and the kennel, 25 and 26 the cleric and the necrolyte; 57 while a target
        /// is picked and 58 while a building is placed, each with its cancel button. A structure's
        /// menu also has the cancel button of its unbuilt site.
        /// </summary>
        internal s_ActionMenu[] V_ACTION_MENUS = new s_ActionMenu[59];

        public ActionMenuProc()
        {
            for (int i = 0; i < V_ACTION_MENUS.Length; i++)
            {
                V_ACTION_MENUS[i] = new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsPtr = new s_ActionMenuItem[0] };
            }
            V_ACTION_MENUS[1] = w_UnitMenu(e_ICONS.e_ICONS_MoveH, e_ICONS.e_ICONS_Shiel0xd1, e_ICONS.e_ICONS_Swor0xd1);
            V_ACTION_MENUS[2] = w_UnitMenu(e_ICONS.e_ICONS_MoveO, e_ICONS.e_ICONS_Shield1O, e_ICONS.e_ICONS_Sword1O);
            V_ACTION_MENUS[3] = w_TrainMenu(w_TrainItem(0, 0, 0x21, Strings.aFootman), w_TrainItem(1, 8, 0x1E, Strings.aArcher), w_TrainItem(2, 6, 0x25, Strings.aKnight_0), w_TrainItem(3, 4, 0x14, Strings.aCatapult));
            V_ACTION_MENUS[4] = w_TrainMenu(w_TrainItem(0, 1, 0x22, Strings.aGrunt_0), w_TrainItem(1, 9, 0x1F, Strings.aSpearman), w_TrainItem(2, 7, 0x13, Strings.aRaider_0), w_TrainItem(3, 5, 0x14, Strings.aCatapult));
            // The town hall builds the walls (ActionTrain's TrainingId 53) on the cells placed.
            var wall = w_BuildItem(1, e_ICONS.e_ICONS_Wall, 0x11, 53, "WALL");
            wall.IsAllowProc = w_CanTrain;
            V_ACTION_MENUS[5] = w_TrainMenu(w_TrainItem(0, 2, 0x19, Strings.aPeasant_0), wall);
            V_ACTION_MENUS[6] = w_TrainMenu(w_TrainItem(0, 3, 0x19, Strings.aPeon_0), wall);
            V_ACTION_MENUS[7] = w_WorkerMenu(V_ACTION_MENUS[1], 9, 15);
            V_ACTION_MENUS[8] = w_WorkerMenu(V_ACTION_MENUS[2], 10, 16);
            V_ACTION_MENUS[9] = w_BuildMenu(w_BuildItem(0, e_ICONS.e_ICONS_FarmH, 0x21, 32, "FARM"), w_BuildItem(1, e_ICONS.e_ICONS_BarracksH, 0x30, 34, "BARRACKS"),
                w_BuildItem(2, e_ICONS.e_ICONS_TownHallH, 0x14, 40, "TOWN HALL"), w_BuildItem(3, e_ICONS.e_ICONS_BlacksmithH, 0x1F, 46, "SMITH"), w_BuildItem(4, e_ICONS.e_ICONS_Road, 0x13, 52, "ROAD"));
            V_ACTION_MENUS[10] = w_BuildMenu(w_BuildItem(0, e_ICONS.e_ICONS_FarmO, 0x21, 33, "FARM"), w_BuildItem(1, e_ICONS.e_ICONS_BarracksO, 0x30, 35, "BARRACKS"),
                w_BuildItem(2, e_ICONS.e_ICONS_TownHallO, 0x14, 41, "TOWN HALL"), w_BuildItem(3, e_ICONS.e_ICONS_BlacksmithH + 1, 0x1F, 47, "SMITH"), w_BuildItem(4, e_ICONS.e_ICONS_Road, 0x13, 52, "ROAD"));
            V_ACTION_MENUS[11] = w_TrainMenu(w_UpgradeItem(0, 0, e_ICONS.e_ICONS_Swor0xd1, 0x11, "UPGRADE WEAPONS"), w_UpgradeItem(1, 9, e_ICONS.e_ICONS_Shiel0xd1, 0x1E, "UPGRADE ARMOR"));
            V_ACTION_MENUS[12] = w_TrainMenu(w_UpgradeItem(0, 0, e_ICONS.e_ICONS_Sword1O, 0x11, "UPGRADE WEAPONS"), w_UpgradeItem(1, 9, e_ICONS.e_ICONS_Shield1O, 0x1E, "UPGRADE ARMOR"));
            V_ACTION_MENUS[13] = w_SpellMenu(V_ACTION_MENUS[1], w_SpellItem(3, e_Action.e_Action_SummonScorpions, e_ICONS.e_ICONS_Scorpion, 0x18, "SUMMON SCORPIONS"),
                w_SpellItem(4, e_Action.e_Action_RainOfFire, e_ICONS.e_ICONS_RainOfFire, 0x13, "RAIN OF FIRE"), w_SpellItem(5, e_Action.e_Action_SummonWaterElemental, e_ICONS.e_ICONS_WaterElemental, 0x12, "SUMMON ELEMENTAL"));
            V_ACTION_MENUS[14] = w_SpellMenu(V_ACTION_MENUS[2], w_SpellItem(3, e_Action.e_Action_SummonSpiders, e_ICONS.e_ICONS_Spider, 0x19, "SUMMON SPIDERS"),
                w_SpellItem(4, e_Action.e_Action_CloudOfPosion, e_ICONS.e_ICONS_CloudOfPosion, 0x26, "CLOUD OF POISON"), w_SpellItem(5, e_Action.e_Action_SummonDaemon, e_ICONS.e_ICONS_Daemon, 0x20, "SUMMON DAEMON"));
            V_ACTION_MENUS[15] = w_BuildMenu(w_BuildItem(0, e_ICONS.e_ICONS_MillH, 0x26, 42, "LUMBER MILL"), w_BuildItem(1, e_ICONS.e_ICONS_StablesH, 0x1F, 44, "STABLES"),
                w_BuildItem(2, e_ICONS.e_ICONS_ChurchH, 0x23, 36, "CHURCH"), w_BuildItem(3, e_ICONS.e_ICONS_TowerH, 0x14, 38, "TOWER"));
            V_ACTION_MENUS[16] = w_BuildMenu(w_BuildItem(0, e_ICONS.e_ICONS_MillO, 0x26, 43, "LUMBER MILL"), w_BuildItem(1, e_ICONS.e_ICONS_StablesH + 1, 0x25, 45, "KENNEL"),
                w_BuildItem(2, e_ICONS.e_ICONS_ChurchH + 1, 0x12, 37, "TEMPLE"), w_BuildItem(3, e_ICONS.e_ICONS_TowerH + 1, 0x14, 39, "TOWER"));
            V_ACTION_MENUS[17] = w_TrainMenu(w_TrainItem(0, 12, 0x26, Strings.aCleric), w_UpgradeItem(1, 3, e_ICONS.e_ICONS_Healing, 0x23, "RESEARCH HEALING"),
                w_UpgradeItem(2, 4, e_ICONS.e_ICONS_FarSeeing, 0x21, "RESEARCH FAR SEEING"), w_UpgradeItem(3, 5, e_ICONS.e_ICONS_Invisibility, 0x17, "RESEARCH INVISIBILITY"));
            V_ACTION_MENUS[18] = w_TrainMenu(w_TrainItem(0, 13, 0x31, Strings.aNecrolyte), w_UpgradeItem(1, 3, e_ICONS.e_ICONS_RaiseDead, 0x13, "RESEARCH RAISE DEAD"),
                w_UpgradeItem(2, 4, e_ICONS.e_ICONS_FarSeeing + 1, 0x20, "RESEARCH DARK VISION"), w_UpgradeItem(3, 5, e_ICONS.e_ICONS_UnholyArmor, 0x16, "RESEARCH UNHOLY ARMOR"));
            V_ACTION_MENUS[19] = w_TrainMenu(w_TrainItem(0, 10, 0x24, Strings.aConjurer), w_UpgradeItem(1, 6, e_ICONS.e_ICONS_Scorpion, 0x18, "RESEARCH SCORPIONS"),
                w_UpgradeItem(2, 7, e_ICONS.e_ICONS_RainOfFire, 0x13, "RESEARCH RAIN OF FIRE"), w_UpgradeItem(3, 8, e_ICONS.e_ICONS_WaterElemental, 0x12, "RESEARCH ELEMENTAL"));
            V_ACTION_MENUS[20] = w_TrainMenu(w_TrainItem(0, 11, 0x11, Strings.aWarlock), w_UpgradeItem(1, 6, e_ICONS.e_ICONS_Spider, 0x19, "RESEARCH SPIDERS"),
                w_UpgradeItem(2, 7, e_ICONS.e_ICONS_CloudOfPosion, 0x26, "RESEARCH CLOUD OF POISON"), w_UpgradeItem(3, 8, e_ICONS.e_ICONS_Daemon, 0x20, "RESEARCH DAEMON"));
            V_ACTION_MENUS[21] = w_TrainMenu(w_UpgradeItem(0, 1, (e_ICONS)LeftBarProc.V_ICON_IDEXES[8].IconIndex, 0x1E, "UPGRADE ARROWS"));
            V_ACTION_MENUS[22] = w_TrainMenu(w_UpgradeItem(0, 1, (e_ICONS)LeftBarProc.V_ICON_IDEXES[9].IconIndex, 0x1F, "UPGRADE SPEARS"));
            V_ACTION_MENUS[23] = w_TrainMenu(w_UpgradeItem(0, 2, e_ICONS.e_ICONS_Horse2, 0x30, "BREED FASTER HORSES"));
            V_ACTION_MENUS[24] = w_TrainMenu(w_UpgradeItem(0, 2, e_ICONS.e_ICONS_Horse2, 0x30, "BREED FASTER WOLVES"));
            V_ACTION_MENUS[25] = w_SpellMenu(V_ACTION_MENUS[1], w_SpellItem(3, e_Action.e_Action_Healing, e_ICONS.e_ICONS_Healing, 0x23, "HEALING"),
                w_SpellItem(4, e_Action.e_Action_FarSeeing, e_ICONS.e_ICONS_FarSeeing, 0x21, "FAR SEEING"), w_SpellItem(5, e_Action.e_Action_Invisibility, e_ICONS.e_ICONS_Invisibility, 0x17, "INVISIBILITY"));
            V_ACTION_MENUS[26] = w_SpellMenu(V_ACTION_MENUS[2], w_SpellItem(3, e_Action.e_Action_RaiseDead, e_ICONS.e_ICONS_RaiseDead, 0x13, "RAISE DEAD"),
                w_SpellItem(4, e_Action.e_Action_FarSeeing, e_ICONS.e_ICONS_FarSeeing + 1, 0x20, "DARK VISION"), w_SpellItem(5, e_Action.e_Action_UnholyArmor, e_ICONS.e_ICONS_UnholyArmor, 0x16, "UNHOLY ARMOR"));
            foreach (int menu in new[] { 0, 3, 4, 5, 6, 11, 12, 17, 18, 19, 20, 21, 22, 23, 24 })
            {
                var items = new s_ActionMenuItem[V_ACTION_MENUS[menu].ItemsCount + 1];
                V_ACTION_MENUS[menu].ItemsPtr.CopyTo(items, 0);
                items[items.Length - 1] = new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_DenyMenu, OnClick = param => NetProc.w_NetSendCommand10(Selection.w_GetFirstSelectedObject()), MsgText = "CANCEL" };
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
                case 12:
                    return (byte)(25 + (obj.Type & 1));
                case 36:
                    return (byte)(17 + (obj.Type & 1));
                case 38:
                    return (byte)(19 + (obj.Type & 1));
                case 42:
                    return (byte)(21 + (obj.Type & 1));
                case 44:
                    return (byte)(23 + (obj.Type & 1));
                default:
                    return (byte)(obj.Type < ObjectTypes.Mud ? 1 + (obj.Type & 1) : 0);
            }
        }

        /// <summary>
        /// The button that trains a unit of the type, with its hot key (a scan code); the icon is
        /// the one the left bar shows for the type.
        /// </summary>
        private static s_ActionMenuItem w_TrainItem(int button, int type, int hotkey, string name)
        {
            return new s_ActionMenuItem { ButtonIndex = button, IconId = LeftBarProc.V_ICON_IDEXES[type].IconIndex, Hotkey = hotkey, IsAllowProc = w_CanTrain, OnClick = param => NetProc.w_NetSendCommand12((byte)param), Param = type, field_D = 1, MsgText = "TRAIN " + name.ToUpper() };
        }

        /// <summary>
        /// The training and research buttons of a structure, and the cancel button while it trains
        /// or researches.
        /// </summary>
        private static s_ActionMenu w_TrainMenu(params s_ActionMenuItem[] trainItems)
        {
            var items = new s_ActionMenuItem[trainItems.Length + 1];
            trainItems.CopyTo(items, 0);
            items[trainItems.Length] = new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = sub_281AC, OnClick = param => NetProc.w_NetSendCommand13(), MsgText = "CANCEL" };
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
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
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
        }

        /// <summary>
        /// A worker's menu: move and stop, repair, harvest (or return while it carries goods), and
        /// the menus of the basic and the advanced structures it builds.
        /// </summary>
        private static s_ActionMenu w_WorkerMenu(s_ActionMenu unitMenu, int buildMenu, int advancedMenu)
        {
            var items = new[]
            {
                unitMenu.ItemsPtr[0],
                unitMenu.ItemsPtr[1],
                new s_ActionMenuItem { ButtonIndex = 2, IconId = (int)e_ICONS.e_ICONS_Repair, Hotkey = 0x13, IsAllowProc = w_AllowMenu, OnClick = w_TargetOrder, Param = (int)e_Action.e_Action_Repair, MsgText = "REPAIR" },
                new s_ActionMenuItem { ButtonIndex = 3, IconId = (int)e_ICONS.e_ICONS_Harvest, Hotkey = 0x23, IsAllowProc = isUnit => !w_IsCarrying(isUnit), OnClick = w_TargetOrder, Param = (int)e_Action.e_Action_Harvest, MsgText = "HARVEST" },
                new s_ActionMenuItem { ButtonIndex = 3, IconId = (int)e_ICONS.e_ICONS_Return, Hotkey = 0x23, IsAllowProc = w_IsCarrying, OnClick = w_ReturnOrder, Param = (int)e_Action.e_Action_Return, MsgText = "RETURN GOODS" },
                new s_ActionMenuItem { ButtonIndex = 4, IconId = (int)e_ICONS.e_ICONS_BuildBasic, Hotkey = 0x30, IsAllowProc = w_AllowMenu, OnClick = w_SetMenuForSelection, Param = buildMenu, MsgText = "BUILD BASIC" },
                new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_BuildAdv, Hotkey = 0x1E, IsAllowProc = w_AllowMenu, OnClick = w_SetMenuForSelection, Param = advancedMenu, MsgText = "BUILD ADVANCED" }
            };
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
        }

        /// <summary>
        /// What a worker builds, each placed through the building mode; cancel goes back.
        /// </summary>
        private static s_ActionMenu w_BuildMenu(params s_ActionMenuItem[] buildItems)
        {
            var items = new s_ActionMenuItem[buildItems.Length + 1];
            buildItems.CopyTo(items, 0);
            items[buildItems.Length] = new s_ActionMenuItem { ButtonIndex = 5, IconId = (int)e_ICONS.e_ICONS_Cancel, Hotkey = 0x01, IsAllowProc = w_AllowMenu, OnClick = w_Cancel, MsgText = "CANCEL" };
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
        }

        private static s_ActionMenuItem w_BuildItem(int button, e_ICONS icon, int hotkey, int type, string name)
        {
            return new s_ActionMenuItem { ButtonIndex = button, IconId = (int)icon, Hotkey = hotkey, IsAllowProc = w_AllowMenu, OnClick = w_Build, Param = type, field_D = 1, MsgText = "BUILD " + name };
        }

        /// <summary>
        /// The button that researches the upgrade type (UpgradeProc's), shown while the structure
        /// neither trains nor researches.
        /// </summary>
        private static s_ActionMenuItem w_UpgradeItem(int button, int type, e_ICONS icon, int hotkey, string text)
        {
            return new s_ActionMenuItem { ButtonIndex = button, IconId = (int)icon, Hotkey = hotkey, IsAllowProc = w_CanTrain, OnClick = w_Upgrade, Param = type, field_D = 2, MsgText = text };
        }

        /// <summary>
        /// A spellcaster's menu: the unit buttons and its spells.
        /// </summary>
        private static s_ActionMenu w_SpellMenu(s_ActionMenu unitMenu, params s_ActionMenuItem[] spells)
        {
            var items = new s_ActionMenuItem[unitMenu.ItemsCount + spells.Length];
            unitMenu.ItemsPtr.CopyTo(items, 0);
            spells.CopyTo(items, unitMenu.ItemsCount);
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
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

        /// <summary>
        /// A worker takes what it carries to its player's town hall.
        /// </summary>
        private static void w_ReturnOrder(int action)
        {
            GameProc.V_ACTION = action;
            NetProc.w_NetSendCommand9(0, GameProc.V_TOWN_HALL_PTR[NetProc.V_CURRENT_PLAYER], 0);
        }

        /// <summary>
        /// True while the selected worker carries gold or lumber.
        /// </summary>
        private static bool w_IsCarrying(bool isUnit)
        {
            s_Object obj = Selection.w_GetFirstSelectedObject();
            return obj != null && (obj.ResourcesFlag_old & 32) != 0;
        }

        /// <summary>
        /// True when a selected object's health or mana is not the one the left bar last drew, so
        /// that the bars are drawn again.
        /// </summary>
        private static bool w_IsSelectionChanged()
        {
            int i = 0;
            for (s_Object obj = Selection.w_GetFirstSelectedObject(); obj != null && i < word_5A2B8.Length; obj = Selection.w_GetNextSelectedObject(), i++)
            {
                if (word_5A2B8[i] != obj.Health || word_5A260[i] != obj.Mana)
                {
                    return true;
                }
            }
            return false;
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
            return new s_ActionMenu { ProcessProc = w_IsSelectionChanged, ItemsCount = items.Length, ItemsPtr = items };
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
            s_Object obj = Selection.w_GetFirstSelectedObject();
            return obj != null && obj.CurrentAction == e_Action.e_Action_Train;
        }

        /// <summary>
        /// True while the selected structure researches.
        /// </summary>
        internal static bool w_IsCancelUpgAllowed(bool isUnit)
        {
            s_Object obj = Selection.w_GetFirstSelectedObject();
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
            for (s_Object obj = Selection.w_GetFirstSelectedObject(); obj != null; obj = Selection.w_GetNextSelectedObject())
            {
                obj.MenuItem = menu < 0 ? w_GetObjectMenu(obj) : (byte)menu;
            }
            LeftBarProc.V_REFRESH_LEFTBAR = true;
        }
    }
}
