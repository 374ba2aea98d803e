/*
 * Runs a two-player link over the session's driver. w_Session_Start trades game-info packets until
 * exactly one side is server, then both sides seed the level random generator from the server's
 * time. After that, w_Session_SyncEvents swaps one 12-byte input event per call through
 * w_SyncEventServer or w_SyncEventClient, and w_SendInGamePacket and w_GetGamePacket move command
 * packets of up to 128 bytes. V_PACKET_DATA3 is the single outgoing buffer; until
 * V_IS_NET_GAME_SETUP is set, it also serves as a local loopback that w_GetGamePacket reads and
 * clears. Every PacketSize set here is the payload length plus a 4-byte header.
 */
using WinWar.Network.Drivers;
using WinWar.Network.Packets;

namespace WinWar.Network
{
    using MainMenu.Pages;
    using Core;
    using Core.Core.Events;
    using Core.Network.Packets;
    using Core.VideoSystem;
    using Game;

    public class NetworkSession : SessionBase
    {
        public bool IsNewSession;
        public EventProc EventManager;
        public s_IpxConnection Connection;
        /// <summary>
        /// Starts at 1. After the handshake it holds the OR of both sides' flags, so the session
        /// goes ahead when at least one side reports a CD.
        /// </summary>
        private byte V_IS_CD_PRESENT = 1;
        /// <summary>
        /// Shared outgoing buffer reused by every send in this class. When no link is set up, it
        /// also holds the pending local command packet.
        /// </summary>
        private s_PacketData3 V_PACKET_DATA3 = new s_PacketData3();

        /// <summary>
        /// Filled from the opponent's GameInfoSync bytes. Once w_Session_Start succeeds, its Time
        /// is the server's time on both sides.
        /// </summary>
        internal s_GameNetInfo V_OPPONENT_GAME_INFO = new s_GameNetInfo();

        public NetworkSession(EventProc eventManager)
        {
            Connection = new s_IpxConnection();
            EventManager = eventManager;
        }

        public virtual bool w_Session_Start()
        {
            // Node 99 selects NewGameNetInfo, which carries an address and port so the destination
            // can be taken from the opponent's reply.
            IsNewSession = IpxDriver.V_NETWORK_NODE == 99;
            s_GameNetInfo localGameInfo = IsNewSession ? new NewGameNetInfo { Port = (ushort)Connection.SourcePort } : new s_GameNetInfo();
            s_PacketData3 local_packet = new s_PacketData3();
            if (IsNewSession)
            {
                ((NewGameNetInfo)localGameInfo).GetLocalAddress();
                V_OPPONENT_GAME_INFO = new NewGameNetInfo();
            }
            else
            {
                V_OPPONENT_GAME_INFO = new s_GameNetInfo();
            }

            // A failed opponent search ends the handshake before any game info is sent.
            if (!w_Session_FindOpponent())
                return false;

            w_ClearNetData();
            do
            {
                // Any of these keys held aborts the handshake. The check runs every round, so the
                // user can leave while the loop is waiting on the opponent.
                if ((KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.ESC] |
                         KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.CONTROL] |
                         KeyboardProc.V_KEY_PRESSED_STATES[113]) !=
                    0)
                {
                    return false;
                }

                // The local info is refilled each round, and Time is restamped, so a repeated
                // round can break an earlier tie.
                localGameInfo.GameSpeed = MainProc.V_PREFERENCES.GameSpeed;
                localGameInfo.Time = SystemProc.time();
                localGameInfo.IsServer = V_SESSION_IS_SERVER;
                localGameInfo.CdPresent = V_IS_CD_PRESENT;
                localGameInfo.WarVersion = 37;
                localGameInfo.field_B = (byte)GameProc.V_PACKET_SPEED;

                V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.GameInfoSync;
                // The payload is the info body plus the header; for example, a body of Size 12
                // gives a PacketSize of 16.
                V_PACKET_DATA3.PacketSize = (byte)(localGameInfo.Size + 4);
                for (int i = 0; i < localGameInfo.Size; i++)
                {
                    V_PACKET_DATA3.PacketData[i] = localGameInfo.Body[i];
                }
                w_SendPacketData3(V_PACKET_DATA3);

                SystemProc.j___delay_(20);
                // A true result from either read ends the handshake with failure, so only the path
                // where both reads return false reaches the flag check.
                if (w_Session_GetPacket(false, ref local_packet))
                {
                    for (int i = 0; i < localGameInfo.Size; i++)
                    {
                        localGameInfo.Body[i] = V_PACKET_DATA3.PacketData[i];
                    }
                    return false;
                }

                if (w_Session_GetPacket(true, ref local_packet))
                    return false;

                if (local_packet.PacketFlags != PacketFlagsEnum.GameInfoSync)
                    return false;

                // The opponent's info is rebuilt byte by byte from the packet payload, using the
                // opponent record's own Size.
                for (int i = 0; i < V_OPPONENT_GAME_INFO.Size; i++)
                {
                    V_OPPONENT_GAME_INFO.WriteByte(i, local_packet.PacketData[i]);
                }

                // A version mismatch between the two sides aborts the handshake.
                if (localGameInfo.WarVersion != V_OPPONENT_GAME_INFO.WarVersion)
                    return false;

                // When both sides claim the same role, the earlier Time becomes client. For
                // example, local 500 against opponent 700 makes this side client and marks the
                // opponent server. Equal times reach no break, so the while condition holds and
                // the round repeats. Differing roles are accepted as they are.
                if (V_OPPONENT_GAME_INFO.IsServer == V_SESSION_IS_SERVER)
                {
                    if (localGameInfo.Time < V_OPPONENT_GAME_INFO.Time)
                    {
                        V_SESSION_IS_SERVER = false;
                        V_OPPONENT_GAME_INFO.IsServer = true;
                        break;
                    }
                    else
                    {
                        if (localGameInfo.Time > V_OPPONENT_GAME_INFO.Time)
                        {
                            V_SESSION_IS_SERVER = true;
                            V_OPPONENT_GAME_INFO.IsServer = false;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            } while (localGameInfo.Time <= V_OPPONENT_GAME_INFO.Time);

            // The client takes the server's game speed and packet speed. The server writes its own
            // Time and packet speed into the opponent record, so the seed below is the server's
            // time on both machines.
            if (!V_SESSION_IS_SERVER)
            {
                MainProc.V_PREFERENCES.GameSpeed = V_OPPONENT_GAME_INFO.GameSpeed;
                GameProc.V_PACKET_SPEED = V_OPPONENT_GAME_INFO.field_B;
            }
            else
            {
                V_OPPONENT_GAME_INFO.Time = localGameInfo.Time;
                V_OPPONENT_GAME_INFO.field_B = (byte)GameProc.V_PACKET_SPEED;
            }
            LevelProc.w_SetupRndSeed(V_OPPONENT_GAME_INFO.Time);
            V_IS_CD_PRESENT = (byte)(V_OPPONENT_GAME_INFO.CdPresent | V_IS_CD_PRESENT);
            // This fails only when neither side reported a CD.
            if (V_IS_CD_PRESENT == 0)
                return false;

            V_IS_NET_GAME_SETUP = true;
            V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.Empty;
            V_PACKET_DATA3.PacketSize = 4;
            // The destination is set before the final empty packet, so that packet and all later
            // sends go to the opponent's address and port.
            if (IsNewSession)
            {
                Connection.DestinationIpAddress = ((NewGameNetInfo)V_OPPONENT_GAME_INFO).GetDestinationAddress();
                Connection.DestinationPort = ((NewGameNetInfo)V_OPPONENT_GAME_INFO).Port;
            }
            w_SendPacketData3(V_PACKET_DATA3);
            return true;
        }

        /// <summary>
        /// Fills V_PACKET_DATA3 with a command payload, or with an empty 4-byte packet when size is
        /// 0. A size of 10 gives a PacketSize of 14, with the data starting at offset 4.
        /// </summary>
        internal void w_SendInGamePacket(int size, WarStream data)
        {
            if (size != 0)
            {
                V_PACKET_DATA3.PacketSize = (byte)(size + 4);
                V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.InGameData;
                SystemProc.ArrayCopy(data, 0, V_PACKET_DATA3, 4, size);
            }
            else
            {
                V_PACKET_DATA3.PacketSize = 4;
                V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.Empty;
            }
            // Without a link the packet is not sent and stays in V_PACKET_DATA3, where
            // w_GetGamePacket reads it back locally.
            if (V_IS_NET_GAME_SETUP)
            {
                w_SendPacketData3(V_PACKET_DATA3);
            }
        }

        /// <summary>
        /// Network and Modem both create an IpxDriver on Connection. Direct creates no driver and
        /// initialises whatever _driver already holds. Any other type fails.
        /// </summary>
        internal virtual bool w_Session_InitDriver()
        {
            if (MainMenuControlNetType.V_MULTIPLAYER_TYPE == NetTypesEnum.Network || 
                MainMenuControlNetType.V_MULTIPLAYER_TYPE == NetTypesEnum.Modem)
            {
                _driver = new IpxDriver(Connection);
                return _driver.V_NET_INIT_DRIVER_PROC();
            }

            if (MainMenuControlNetType.V_MULTIPLAYER_TYPE == NetTypesEnum.Direct)
            {
                return _driver.V_NET_INIT_DRIVER_PROC();
            }

            return false;
        }

        /// <summary>
        /// Server half of one event exchange. It first reads two packets, then sends its own event
        /// (12 bytes, PacketSize 16) or an empty packet, and succeeds only if the packet it
        /// received was an EventSync.
        /// </summary>
        internal bool w_SyncEventServer(ref s_SysEvent args)
        {
            if (!V_IS_NET_GAME_SETUP)
            {
                return EventManager.w_GetSysEvent(ref args);
            }
            SystemProc.j___delay_(20);
            s_PacketData3 local_packetData = new s_PacketData3();
            // The server reads with true then false, while the client reads in the opposite order.
            // A true result from either read returns false before anything is sent.
            if (w_Session_GetPacket(true, ref local_packetData))
                return false;

            if (w_Session_GetPacket(false, ref local_packetData))
                return false;

            if (EventManager.w_GetSysEvent(ref args))
            {
                V_PACKET_DATA3.PacketSize = 16;
                V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.EventSync;
                for (int i = 0; i < 12; i++)
                {
                    V_PACKET_DATA3.PacketData[i] = args.Body[i];
                }
            }
            else
            {
                V_PACKET_DATA3.PacketSize = 4;
                V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.Empty;
            }
            w_SendPacketData3(V_PACKET_DATA3);

            if ((local_packetData.PacketFlags & PacketFlagsEnum.RemoveFlags) != PacketFlagsEnum.EventSync)
                return false;

            // The returned args are overwritten with the received packet's 12 bytes, not the event
            // this side just sent.
            for (int i = 0; i < 12; i++)
            {
                args.Body[i] = local_packetData.PacketData[i];
            }
            return true;
        }

        /// <summary>
        /// Client half of the exchange. It reads two packets, always answers with an empty packet,
        /// and takes its event only from a received EventSync.
        /// </summary>
        internal bool w_SyncEventClient(ref s_SysEvent args)
        {
            if (!V_IS_NET_GAME_SETUP)
            {
                return EventManager.w_GetSysEvent(ref args);
            }

            SystemProc.j___delay_(20);
            s_PacketData3 local_packetData = new s_PacketData3();
            if (w_Session_GetPacket(false, ref local_packetData))
                return false;

            if (w_Session_GetPacket(true, ref local_packetData))
                return false;

            V_PACKET_DATA3.PacketSize = 4;
            V_PACKET_DATA3.PacketFlags = PacketFlagsEnum.Empty;
            w_SendPacketData3(V_PACKET_DATA3);

            // Flags are masked with RemoveFlags before comparison, so any extra flag bits do not
            // stop the match.
            if ((local_packetData.PacketFlags & PacketFlagsEnum.RemoveFlags) != PacketFlagsEnum.EventSync)
                return false;

            for (int i = 0; i < 12; i++)
            {
                args.Body[i] = local_packetData.PacketData[i];
            }
            return true;
        }

        /// <summary>
        /// Copies one command payload into data and returns 1, or zeroes 128 bytes of data and
        /// returns 0. A playing replay supplies the action in place of the network.
        /// </summary>
        internal int w_GetGamePacket(bool remotePacket, s_CommandPacket data)
        {
            if (New.Replay.State == New.ReplayState.Playing)
            {
                return New.Replay.GetReplayAction(data, remotePacket);
            }
            s_PacketData3 p = null;

            // Without a link, the packet left by w_SendInGamePacket is read directly. A true
            // result from the read marks the packet Empty, so it takes the zero path below.
            if (!V_IS_NET_GAME_SETUP)
                p = V_PACKET_DATA3;
            else if (w_Session_GetPacket(remotePacket, ref p))
                p.PacketFlags = PacketFlagsEnum.Empty;
            

            if ((p.PacketFlags & PacketFlagsEnum.RemoveFlags) != PacketFlagsEnum.InGameData)
            {
                SystemProc.memset_(data, 128, 0);
                return 0;
            }
            var size = p.PacketSize - 4;
            // The payload length is PacketSize minus the header, so a PacketSize of 14 copies 10
            // bytes. Lengths outside 0 to 128 are treated as no packet.
            if (size < 0 || size > 128)
            {
                SystemProc.memset_(data, 128, 0);
                return 0;
            }
            SystemProc.ArrayCopy(p, 4, data, 0, size);

            // The local buffer is cleared after it is read, so the same command is not returned
            // twice.
            if (!V_IS_NET_GAME_SETUP)
            {
                SystemProc.memset_(V_PACKET_DATA3, 128, 0);
            }

            return 1;
        }

        /// <summary>
        /// Takes and handles one input event: while linked, the side in control's event reaches
        /// both, unless the input is local (the game's own loop, where each side plays for itself
        /// and the cycles' command packets carry the orders).
        /// </summary>
        public void w_Session_SyncEvents(bool localInput = false)
        {
            s_SysEvent args = new s_SysEvent();
            // Set on every call, before any event is read.
            DemoProc.word_5942C = 1;
            bool r;
            if (NetProc.V_NET_IS_CONNECTED && !localInput)
            {
                if (NetProc.V_NET_IS_SERVER)
                {
                    // Cursor position is the mouse layer's position plus the cursor offset. The
                    // server passes its own mouse position to sub_330A0 when the two differ.
                    int gPosX = VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosX + VideoProc.V_CURSOR_2.PosX;
                    int gPosY = VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosY + VideoProc.V_CURSOR_2.PosY;
                    if (gPosX != MouseProc.V_MOUSE_POSX || gPosY != MouseProc.V_MOUSE_POSY)
                        MouseProc.sub_330A0(MouseProc.V_MOUSE_POSX, MouseProc.V_MOUSE_POSY);

                    r = w_SyncEventServer(ref args);
                }
                else
                {
                    r = w_SyncEventClient(ref args);
                    // The client moves its cursor to the mouse position carried in the event it
                    // received.
                    if (r)
                    {
                        int gPosX = VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosX + VideoProc.V_CURSOR_2.PosX;
                        int gPosY = VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosY + VideoProc.V_CURSOR_2.PosY;
                        if (gPosX != args.MouseX || gPosY != args.MouseY)
                            MouseProc.sub_330A0(args.MouseX, args.MouseY);
                    }
                }
            }
            else
            {
                // X and Y are checked separately, but either mismatch makes the same call with
                // both coordinates.
                if (VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosX + VideoProc.V_CURSOR_2.PosX !=
                    MouseProc.V_MOUSE_POSX)
                {
                    MouseProc.sub_330A0(MouseProc.V_MOUSE_POSX, MouseProc.V_MOUSE_POSY);
                }
                else if (VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].PosY + VideoProc.V_CURSOR_2.PosY !=
                    MouseProc.V_MOUSE_POSY)
                {
                    MouseProc.sub_330A0(MouseProc.V_MOUSE_POSX, MouseProc.V_MOUSE_POSY);
                }
                
                r = EventManager.w_GetSysEvent(ref args);
            }

            // Screen mouse coordinates are updated only when an event was obtained.
            if (r)
            {
                MouseProc.V_MOUSE_SCREEN_X = args.MouseX;
                MouseProc.V_MOUSE_SCREEN_Y = args.MouseY;
            }

            // Listener slot 9 runs on every call, whether or not an event arrived.
            if (EventManager.V_INPUT_LISTENERS[9] != null)
            {
                EventManager.V_INPUT_LISTENERS[9](null);
            }

            if (r)
            {
                KeyboardProc.w_KeyToChar(ref args);
                // The event is dispatched through DemoProc.off_51770, indexed by args.field_2,
                // only when that slot has a handler.
                if (DemoProc.off_51770[args.field_2] != null)
                    DemoProc.off_51770[args.field_2](args);
            }
        }
    }
}
