/*
 * Carries in-game commands between two networked players and applies them to the game in the same
 * order on both ends. Each w_NetSendCommandN call builds one packet with a command number and
 * payload and hands it to w_NetSendCommand, which drops it while the send queue holds 7 or more
 * packets and otherwise puts any pending sync value on it. Once per tick, w_ProcessNetwork takes
 * one local and one remote packet, sends a sync value with an idle packet, and runs both packets
 * through w_ProcessAction. It then checks that both sides sent the same sync value. Shared static
 * state such as V_CURRENT_PLAYER, V_SYNC_INFO and the pending-command counter links these steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Core.Events;
using WinWar.Core.Network.Packets;
using WinWar.Game;
using WinWar.Game.ScreenModes;
using WinWar.New;
using WinWar.WIP.Game;

namespace WinWar.Network
{
    /// <summary>
    /// Most members are static and use Session, which only the constructor sets, so a NetProc must
    /// exist before any send or hotkey path runs.
    /// </summary>
    public class NetProc : BusinessUnit
    {
        public static bool V_NET_IS_CONNECTED = false;
        /// <summary>
        /// Read as it stands: w_StartGame runs only while this is 0, and w_CheckGameInfo sets
        /// V_GAME_MATCH_STATE to 2 when it is 0 and skips all checks when it is 2.
        /// </summary>
        internal static int word_5310E = 0; //net sync state? values 0 1 2

        internal static s_GameNetInfo2 stru_5A090 = new s_GameNetInfo2();

        internal static bool V_IS_DIALOG_PRESENT = false;

        internal static NetworkSession Session { get; private set; }

        private GameMenu _gameMenu;
        private ActionProc _actionProc;
        private EndMissionProc _endMissionPage;

        public NetProc(NetworkSession session, GameMenu gameMenu, ActionProc actionProc, EndMissionProc endMissionPage)
            : base(session)
        {
            // Stored in the static property so that the static send helpers can reach the same
            // session as the instance.
            Session = session;
            _gameMenu = gameMenu;
            _actionProc = actionProc;
            _endMissionPage = endMissionPage;
        }

        /// <summary>
        /// Pending sync value, put on the next packet of 3 or more bytes and then cleared; 0 means
        /// no value is pending.
        /// </summary>
        private static ushort V_SYNC_INFO = 0; //word_55E0E
        internal static void sub_21968()
        {
            // Drops any pending sync value, so the next stamped packet carries 0 and
            // w_CheckNetSync ignores it.
            V_SYNC_INFO = 0;
        }
        internal static void w_NetSendCommand(int size, s_CommandPacket packet)
        {
            // With 7 or more packets waiting, the command is dropped without notice; the counter
            // updates in the callers still run.
            if (Session.w_GetSendPacketsCount() < 7)
            {
                // Size 0 is the empty idle packet, and every command packet here is at least 3
                // bytes, so only command packets take the sync value.
                if (size >= 3) /* more than 1 byte in packet*/
                {
                    packet.SyncInfo = V_SYNC_INFO;
                    // Clearing it after the copy makes each sync value travel on exactly one
                    // packet.
                    V_SYNC_INFO = 0;
                }
                Session.w_SendInGamePacket(size, packet);
            }
        }

        //sets 55E0E
        internal static void sub_21974()
        {
            // Same reset as sub_21968.
            V_SYNC_INFO = 0;
        }

        internal static bool V_NET_IS_SERVER = false;
        /// <summary>
        /// 0 while the local player's packet is handled and 1 while the remote one is;
        /// w_ProcessNetwork sets 1 only around the remote call and restores 0 after it.
        /// </summary>
        internal static int V_CURRENT_PLAYER = 0; //word_56ADA

        //counts the local player's commands in word_5A2D6: up when sent, down when processed
        private static void w_CountPendingCommand(int sent) 
        {
            if (V_CURRENT_PLAYER == 0)
            {
                if (sent != 0)
                {
                    LeftBarProc.word_5A2D6++;
                }
                else if (LeftBarProc.word_5A2D6 != 0)
                {
                    LeftBarProc.word_5A2D6--;
                }
            }
        }

        #region 0x55cf0

        /// <summary>
        /// Hotkeys are not counted as pending, and case 14 in w_ProcessAction does not count them
        /// down either.
        /// </summary>
        internal static void w_NetSendCommand14(ushort hotkey)
        {
            var packet = new s_CommandPacket14();
            packet.Command = 14;
            packet.Hotkey = hotkey;

            w_NetSendCommand(5, packet);
        }

        internal static void w_NetSendCommand3(int count, s_Object[] objects)
        {
            var packet = new s_CommandPacket3();
            packet.Command = 3;
            packet.UnitsCount = (ushort)count;
            // Size starts at 5 and grows by 2 per unit code; for example, 3 units give 5 + 3 × 2 =
            // 11 bytes.
            int size = 5;
            for (int i = 0; i < count; i++)
            {
                s_Object obj = objects[i];
                size += 2;
                // Each object is turned into a code the other side can map back with
                // w_CodeOrDecodeObj_0 in case 3 of w_ProcessAction.
                packet.Units[i] = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(obj);
            }
            w_NetSendCommand(size, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand4(byte type)
        {
            var packet = new s_CommandPacket4();
            packet.Command = 4;
            packet.Type = type;
            w_NetSendCommand(4, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand5(int evnt)
        {
            // Sends the same bare command 5 packet as the s_SysEvent overload.
            w_NetSendCommand5(null);
        }
        internal static void w_NetSendCommand5(s_SysEvent evnt)
        {
            var packet = new s_CommandPacket();
            packet.Command = 5;
            w_NetSendCommand(3, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand6(ushort x, ushort y)
        {
            var packet = new s_CommandPacket6();
            packet.Command = 6;
            packet.X = x;
            packet.Y = y;
            w_NetSendCommand(7, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand7()
        {
            var packet = new s_CommandPacket();
            packet.Command = 7;
            w_NetSendCommand(3, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand8(s_SysEvent arg)
        {
            // Leads to the int overload, which sends a bare command 8 packet.
            w_NetSendCommand8(0);
        }
        internal static void w_NetSendCommand8(int arg)
        {
            var packet = new s_CommandPacket();
            packet.Command = 8;
            w_NetSendCommand(3, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand9(int x, s_Object activeObject, int y)
        {
            var packet = new s_CommandPacket9();
            // Sends nothing when no action is chosen, so the pending counter is not raised either.
            if (GameProc.V_ACTION == 0)
            {
                return;
            }
            packet.Command = 9;
            packet.UnitId = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(activeObject);
            packet.X = (ushort)x;
            packet.Y = (ushort)y;
            packet.Action = (short)GameProc.V_ACTION;

            w_NetSendCommand(11, packet);
            w_CountPendingCommand(1);

            // Clearing the action after sending keeps the same action from going out again on a
            // later click.
            GameProc.V_ACTION = 0;
        }

        internal static void w_NetSendCommand10(s_Object obj)
        {
            var packet = new s_CommandPacket10();
            packet.Command = 10;
            packet.Obj = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(obj);
            w_NetSendCommand(5, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand11(byte type)
        {
            var packet = new s_CommandPacket12();
            packet.Command = 11;
            packet.Type = type;
            w_NetSendCommand(4, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand12(byte type)
        {
            var packet = new s_CommandPacket12();
            packet.Command = 12;
            packet.Type = type;
            w_NetSendCommand(4, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand13()
        {
            var packet = new s_CommandPacket();
            packet.Command = 13;
            w_NetSendCommand(3, packet);
            w_CountPendingCommand(1);
        }

        internal static void w_NetSendCommand16(e_CheatCodes cheats)
        {
            var packet = new s_CommandPacket16();
            packet.Command = 16;
            packet.Cheats = cheats;
            // Like hotkeys, cheat packets are not counted as pending, and case 16 does not count
            // them down.
            w_NetSendCommand(7, packet);
        }

        internal static void w_NetSendCommand17(s_GameNetInfo2 gameInfo)
        {
            var packet = new s_CommandPacket17();
            packet.Command = 17;
            // The packet carries 18 entries of the game info, which gives 3 + 18 = 21 bytes.
            for (int i = 0; i < 18; i++)
            {
                packet.GameInfo[i] = gameInfo[i];
            }
            w_NetSendCommand(21, packet);
        }

        #endregion

        #region loop

        internal void w_ProcessNetwork()
        {
            var thisPlayerCmdPkt = new s_CommandPacket();
            var otherPlayerCmdPkt = new s_CommandPacket();

            // The local and remote packet ids are expected to match while connected; when they
            // differ, both ids go to the console under the PKT:7 tag.
            if (V_NET_IS_CONNECTED && Session.V_NET_PACKET_LOCAL_ID != Session.V_NET_PACKET_REMOTE_ID)
            {
                ErrorProc.w_PrintConsole("PKT:7 " + Session.V_NET_PACKET_REMOTE_ID + " " + Session.V_NET_PACKET_LOCAL_ID);
            }
            // The local packet is read on every tick; the remote one is read only when connected.
            Session.w_GetGamePacket(false, thisPlayerCmdPkt);

            if (V_NET_IS_CONNECTED)
            {
                Session.w_GetGamePacket(true, otherPlayerCmdPkt);
                // A sync value is made only when the send queue is empty, so the idle packet sent
                // right after is the one that carries it.
                if (GameProc.V_IS_INSIDE_GAME_CYCLE && Session.w_GetSendPacketsCount() == 0)
                {
                    w_GenerateSyncInfo();
                }
                w_SendIdlePacket();
            }

            // The server applies its own packet first, and the client applies the remote packet
            // first, which puts the server side's command first on both ends.
            if (Session.V_SESSION_IS_SERVER)
            {
                w_ProcessAction(thisPlayerCmdPkt);
                if (V_NET_IS_CONNECTED)
                {
                    V_CURRENT_PLAYER = 1;
                    w_ProcessAction(otherPlayerCmdPkt);
                    V_CURRENT_PLAYER = 0;
                }
            }
            else
            {
                if (V_NET_IS_CONNECTED)
                {
                    V_CURRENT_PLAYER = 1;
                    w_ProcessAction(otherPlayerCmdPkt);
                    V_CURRENT_PLAYER = 0;
                }
                w_ProcessAction(thisPlayerCmdPkt);
            }
            // The dialog guard is cleared after both packets are applied, so it can block only
            // hotkeys handled later in the same tick.
            V_IS_DIALOG_PRESENT = false;
            w_CheckNetSync(thisPlayerCmdPkt, otherPlayerCmdPkt);
        }

        private static void w_GenerateSyncInfo()
        {
            // Folds the 32-bit random seed into 16 bits: for a seed of 0x12345678, 0x1234 XOR
            // 0x5678 gives 0x444C.
            uint syncInfo = LevelProc.V_COUNTERS.V_RND_SEED >> 16;
            syncInfo ^= LevelProc.V_COUNTERS.V_RND_SEED;
            syncInfo &= 0xFFFF;
            // A result of 0 is changed to 1, because 0 on a packet means no sync value and would
            // skip the check.
            if (syncInfo == 0)
            {
                V_SYNC_INFO = 1;
                return;
            }
            V_SYNC_INFO = (ushort)syncInfo;
        }
        private static void w_SendIdlePacket()
        {
            if (Session.w_GetSendPacketsCount() != 0)
            {
                return;
            }
            s_CommandPacket endCyclePacket;

            // In a game cycle it sends a 3-byte end-cycle command, which also picks up a pending
            // sync value; otherwise it sends a 0-byte empty packet that carries none.
            if (V_NET_IS_CONNECTED && GameProc.V_IS_INSIDE_GAME_CYCLE)
            {
                endCyclePacket = new s_CommandPacket();
                endCyclePacket.Command = 1; //end cycle
                w_NetSendCommand(3, endCyclePacket);

                return;
            }
            var emptyPacket = new s_CommandPacket();
            w_NetSendCommand(0, emptyPacket);
        }
        private static void w_CheckNetSync(s_CommandPacket packet1, s_CommandPacket packet2)
        {
            if (!V_NET_IS_CONNECTED)
            {
                return;
            }
            // The check needs real commands and non-zero sync values from both sides; the first
            // mismatch sets the flag, so it is reported only once.
            if (!V_IS_SYNC_ERROR
                && packet1.Command != 0
                && packet2.Command != 0
                && packet1.SyncInfo != 0
                && packet2.SyncInfo != 0
                && packet1.SyncInfo != packet2.SyncInfo)
            {
                V_IS_SYNC_ERROR = true;

                ErrorProc.w_PrintConsole("A syncing error occurred during gameplay");
            }
        }
        private static bool V_IS_SYNC_ERROR = false;

        /// <summary>
        /// Every packet is recorded for replay before it is applied, including the empty and
        /// end-cycle ones that do nothing else.
        /// </summary>
        private void w_ProcessAction(s_CommandPacket packet)
        {
            Replay.AddReplayAction(packet);
            switch (packet.Command)
            {
                case 0:
                case 1:
                case 2:
                    return;
                case 3:
                    // Each counted command lowers the local pending count once it is applied,
                    // matching the increment made when it was sent.
                    w_CountPendingCommand(0);
                    var selectPacket = new s_CommandPacket3(packet);
                    var objects = new s_Object[9];
                    // Room is made for 9 units; a packet that claims more is dropped without
                    // selecting anything.
                    if (selectPacket.UnitsCount > objects.Length)
                    {
                        return;
                    }
                    for (int i = 0; i < selectPacket.UnitsCount; i++)
                    {
                        objects[i] = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(selectPacket.Units[i]);
                    }
                    Selection.w_Select(selectPacket.UnitsCount, objects);
                    return;
                case 6:
                    w_CountPendingCommand(0);
                    var buildPacket = new s_CommandPacket6(packet);
                    BuildingMode.w_NetAct_BuildStructure(buildPacket.X, buildPacket.Y);
                    return;
                case 4:
                    w_CountPendingCommand(0);
                    var buildModePacket = new s_CommandPacket4(packet);
                    BuildingMode.w_EnterBuildingMode(buildModePacket.Type);
                    return;
                case 5:
                    w_CountPendingCommand(0);
                    BuildingMode.w_BuilidngModeLeave();
                    return;
                case 7:
                    w_CountPendingCommand(0);
                    TargetMode.w_EnterTargetMode();
                    return;
                case 8:
                    w_CountPendingCommand(0);
                    TargetMode.w_LeaveTargetMode();
                    return;
                case 9:
                    w_CountPendingCommand(0);
                    var actionPacket = new s_CommandPacket9(packet);
                    // The action is set globally only for this call and is cleared after target
                    // mode is left.
                    ActionProc.V_CUR_ACTION = actionPacket.Action;
                    ActionProc.sub_260C8(actionPacket.X, actionPacket.Y,
                        LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(actionPacket.UnitId),
                        (e_Action)ActionProc.V_CUR_ACTION);
                    TargetMode.w_LeaveTargetMode();
                    ActionProc.V_CUR_ACTION = 0;
                    return;
                case 10:
                    w_CountPendingCommand(0);
                    var cancelPacket = new s_CommandPacket10(packet);
                    _actionProc.w_CancelBuilding(
                        LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(cancelPacket.Obj));
                    return;
                case 11:
                    w_CountPendingCommand(0);
                    var upgradePacket = new s_CommandPacket12(packet);
                    UpgradeProc.w_StartUpgrading(
                        Selection.w_GetFirstSelectedObject(), upgradePacket.Type);
                    return;
                case 12:
                    w_CountPendingCommand(0);
                    var trainPacket = new s_CommandPacket12(packet);
                    BuildingProc.w_StartBuilding(
                        Selection.w_GetFirstSelectedObject(), trainPacket.Type);
                    return;
                case 13:
                    w_CountPendingCommand(0);
                    w_CancelObjectBuilding(
                        Selection.w_GetFirstSelectedObject(62));
                    return;
                case 14:
                    var hotkeyPacket = new s_CommandPacket14(packet);
                    w_ProcessHotkey(hotkeyPacket.Hotkey);
                    return;
                case 15:
                    // Chat is shown only for the remote player's packets, since the local echo is
                    // not shown.
                    if (V_CURRENT_PLAYER == 1)
                    {
                        var chat = new s_CommandChat(packet);
                        var msgBytes = new List<byte>();
                        // Copies bytes up to the first zero byte and decodes them as ASCII.
                        for (int i = 0; chat.Msg[msgBytes.Count] != 0; i++)
                        {
                            msgBytes.Add(chat.Msg[msgBytes.Count]);
                        }
                        ChatProc.w_ShowMsg(Encoding.ASCII.GetString(msgBytes.ToArray()), V_CURRENT_PLAYER, 72);
                    }
                    return;
                case 16:
                    var cheatPacket = new s_CommandPacket16(packet);
                    w_DoCheat(cheatPacket.Cheats);
                    return;
                case 17:
                    var gameInfoPacket = new s_CommandPacket17(packet);
                    w_CheckGameInfo(gameInfoPacket.GameInfo);
                    return;
            }
        }

        private static void w_CancelObjectBuilding(s_Object obj)
        {
            // Cancel is set only on an object whose Building flag is set; other objects are left
            // unchanged.
            if ((obj.BuildingFlags & BuildingFlags.Building) != 0)
            {
                obj.BuildingFlags |= BuildingFlags.Cancel;
            }
        }

        #endregion

        private void w_ProcessHotkey(int hotkey)
        {
            // Set from the packet's side: true when the hotkey came from the local player.
            V_NET_IS_SERVER = V_CURRENT_PLAYER == 0;
            // Hotkey values start at 1, so hotkey 1 goes to case 0 and hotkey 14 goes to case 13.
            switch (hotkey - 1)
            {
                case 0: //main menu
                    MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                    break;
                case 1:
                    // Menu hotkeys do nothing while a dialog is open, so the same key does not
                    // open a second dialog.
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.sub_1AB50();
                    break;
                case 2: //fastest
                    // Game speed stays within 0 to 6: at 6, "fastest" leaves it at 6, and at 0,
                    // "slowest" leaves it at 0.
                    if (MainProc.V_PREFERENCES.GameSpeed >= 6)
                    {
                        break;
                    }
                    MainProc.V_PREFERENCES.GameSpeed++;
                    break;
                case 3: //slowest
                    if (MainProc.V_PREFERENCES.GameSpeed == 0)
                    {
                        break;
                    }
                    MainProc.V_PREFERENCES.GameSpeed--;
                    break;
                case 4: //options
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.w_GameMenu_Options();
                    break;
                case 5: //save game
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.w_ShowSaveGame();
                    break;
                case 6: //load
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.w_ShowLoadGame();
                    break;
                case 7: //quit game
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.Run();
                    break;
                case 8: //help
                    if (V_IS_DIALOG_PRESENT)
                    {
                        break;
                    }
                    _gameMenu.w_ShowHelp();
                    break;
                case 9: //end game
                    // Ending the game only takes effect while a map is being played.
                    if (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_PlayMap)
                    {
                        _gameMenu.sub_19B80();
                        MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                        _endMissionPage.w_EndMission(true);
                    }
                    break;
                case 10: //outtro
                    LevelOuttro.sub_2FA24();
                    break;
                case 11: //nothing
                    w_DoNothing();
                    break;
                case 12: //start game
                    w_StartGame();
                    break;
                case 13: //stop adding surface
                    w_StopSurface();
                    break;
            }
        }

        private static void w_DoNothing()
        {
            
        }
        private static void w_StopSurface()
        {
            
        }

        private static void w_StartGame()
        {
            if (word_5310E != 0)
            {
                return;
            }
            // Only the remote player's start command acts, and only while MainProc.word_516B2 is
            // non-zero; clearing it afterwards makes the switch happen once.
            if (V_CURRENT_PLAYER != 1 || MainProc.word_516B2 == 0)
            {
                return;
            }
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
            MainProc.word_516B2 = 0;
        }
        private static void w_CheckGameInfo(s_GameNetInfo2 gameInfo) 
        {
            // Only game info from the remote player is checked.
            if (V_CURRENT_PLAYER == 0)
            {
                return;
            }
            if (word_5310E == 2)
            {
                return;
            }
            if (word_5310E == 0) 
            {
                V_GAME_MATCH_STATE = 2;
                return;
            }
            // Time and field_B must match, while IsServer must differ between the two sides; any
            // failure sets V_GAME_MATCH_STATE to 1.
            if (stru_5A090.Time != gameInfo.Time
                || stru_5A090.IsServer == gameInfo.IsServer
                || stru_5A090.field_B != gameInfo.field_B)
            {
                w_Net_GameDidNotMatch();
                V_GAME_MATCH_STATE = 1;
                return;
            }

            // The remote field_E must lie within 10 below the local field_C; with a local field_C
            // of 100, it must be 90 to 100.
            if (!w_IsInRange(gameInfo.field_E, stru_5A090.field_C - 10, stru_5A090.field_C))
            {
                w_Net_GameDidNotMatch();
                V_GAME_MATCH_STATE = 1;
                return;
            }

            // The same check the other way round: the local field_E against the remote field_C.
            if (!w_IsInRange(stru_5A090.field_E, gameInfo.field_C - 10, gameInfo.field_C))
            {
                w_Net_GameDidNotMatch();
                V_GAME_MATCH_STATE = 1;
                return;
            }
        }
        #region math

        /// <summary>
        /// When low is below high, this is an inclusive range test. Otherwise it treats the range
        /// as wrapping and accepts anything at or above low or at or below high; for example, low
        /// 250 and high 4 accept 252 and 3 but not 100.
        /// </summary>
        private static bool w_IsInRange(int value, int low, int high)
        { 
            if( low < high)
            {
                return value <= high && !(value < low);
            }

            return value >= low || !(value > high); 
        }

        #endregion
        
        #region outcomes

        /// <summary>
        /// Set to 1 when the game info check fails and to 2 when w_CheckGameInfo finds word_5310E
        /// at 0.
        /// </summary>
        private static byte V_GAME_MATCH_STATE = 0;

        private static void w_Net_GameDidNotMatch()
        {
        }

        #endregion

        #region cheats and omega

        private static void w_DoCheat(e_CheatCodes cheats)
        {
            var oldCheats = LevelProc.V_CHEAT_CODE;
            // The received flags replace the stored set as a whole, so a flag missing from the
            // packet is switched off.
            LevelProc.V_CHEAT_CODE = cheats;

            if((cheats & e_CheatCodes.e_CheatCodes_EyeOfNewt) != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Only the first two slots are looked at, and only those with AI type 0 get
                    // the six magic flags.
                    if(LevelProc.V_LEVEL_DATA.V_AI_TYPE[i] == 0) //if human
                    {
                        LevelProc.V_LEVEL_DATA.V_MAGIC_21[i] = 1;
                        LevelProc.V_LEVEL_DATA.V_MAGIC_11[i] = 1;
                        LevelProc.V_LEVEL_DATA.V_MAGIC_22[i] = 1;
                        LevelProc.V_LEVEL_DATA.V_MAGIC_12[i] = 1;
                        LevelProc.V_LEVEL_DATA.V_MAGIC_23[i] = 1;
                        LevelProc.V_LEVEL_DATA.V_MAGIC_13[i] = 1;
                    }
                }
            }

            if((cheats & e_CheatCodes.e_CheatCodes_IronForge) != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[i] == 0) //if human
                    {
                        // Speed, sword, arrow and shield levels are set to 2 for human slots among
                        // the first two.
                        LevelProc.V_LEVEL_DATA.V_SPEED_LEVEL[i] = 2;
                        LevelProc.V_LEVEL_DATA.V_SWORD_LEVEL[i] = 2;
                        LevelProc.V_LEVEL_DATA.V_ARROW_LEVEL[i] = 2;
                        LevelProc.V_LEVEL_DATA.V_SHIELD_LEVEL[i] = 2;
                    }
                }
            }

            if ((cheats & e_CheatCodes.e_CheatCodes_PotOfGold) != 0)
            {
                // Pot of gold is a one-time grant: it is removed from the stored flags, and each
                // of five slots gets 5000 lumber and 10000 gold.
                LevelProc.V_CHEAT_CODE &= ~e_CheatCodes.e_CheatCodes_PotOfGold;
                for (int i = 0; i < 5; i++)
                {
                    LevelProc.V_LEVEL_DATA.V_LUMBER[i] += 5000;
                    LevelProc.V_LEVEL_DATA.V_GOLD[i] += 10000;
                }
            }

            if ((cheats & e_CheatCodes.e_CheatCodes_IdesOfMarch) != 0)
            {
                // Jumping to the outtro works only when not connected, and this cheat always
                // returns before any message is shown.
                if (!V_NET_IS_CONNECTED)
                {
                    MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_OuttroMovie;
                }
                return;
            }

            // No message is shown while a level is loading or outside map play; the effects above
            // still apply.
            if (LevelProc.V_IS_LEVEL_LOADING || MainProc.V_GAME_MAIN_STATE != e_GameStates.e_GameStates_PlayMap)
            {
                return;
            }

            // Compares the numeric flag values: from none to eye of newt counts as enabled; pot of
            // gold alone was cleared above, giving 0 ≤ 0, which also reads as enabled.
            if (oldCheats <= LevelProc.V_CHEAT_CODE)
            {
                ChatProc.w_ShowMsg("cheat enabled you wascally wabbit", 0, 36);
            }
            else
            {
                ChatProc.w_ShowMsg("cheat disabled", 0, 36);
            }
        }

        #endregion
    }
}
