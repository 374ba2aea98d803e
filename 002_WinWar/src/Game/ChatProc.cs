/*
 * Runs the in-game chat prompt. Key events build a message in a shared buffer that ends in a '_'
 * cursor. When the message is submitted, it is checked against cheat codes first; if it is not
 * one, it is sent to the network opponent. During replay playback the same key pauses and resumes
 * instead. Text is drawn centred into a 240×10 image on video layer 13, and a countdown ticked by
 * sub_19F94 hides it again. sub_19DB4 must run before any message is shown, because it allocates
 * that image and binds the layer; sub_19ED0 hides the layer and frees the image.
 */
using System;
using System.Text;
using WinWar.Core.New;
using WinWar.Core.VideoSystem;

namespace WinWar.Game
{
    using WinWar.Core;
    using WinWar.Core.Core.Events;
    using WinWar.New;
    using WinWar.Network;
    using static WinWar.Core.MainProc;
    using static WinWar.Game.GameProc;

    public class ChatProc
    {
        /// <summary>
        /// Shared edit buffer. While the prompt is open it always ends with the '_' cursor, so the
        /// typed text is everything before the last character; HasMessage treats any content,
        /// including a lone cursor, as an open prompt.
        /// </summary>
        internal static StringBuilder V_CHAT_MSG_STR = new StringBuilder();

        /// <summary>
        /// Off-screen 240×10 surface for one message line; its pixel buffer is only allocated in
        /// sub_19DB4.
        /// </summary>
        private static WarImage V_MESSAGE_IMG = new WarImage(240, 10, null);
        /// <summary>
        /// Number of sub_19F94 ticks the message layer stays visible; zero means no countdown is
        /// running.
        /// </summary>
        private static ushort V_CHAT_TIMER;

        /// <summary>
        /// Each of these tables holds a cheat string masked by w_DecodeCheatCode's rotating XOR,
        /// one byte per character, so its length must equal the text length.
        /// </summary>
        private static byte[] byte_51218 = new byte[] { 98, 109, 118, 127, 121, 78, 96, 239, 103, 34, 101, 101, 114, 69, 50 };
        private static byte[] byte_51228 = new byte[] { 120, 109, 113, 122, 99, 0, 52, 242, 116, 110, 125 };
        private static byte[] byte_51234 = new byte[] { 98, 112, 113, 123, 120, 73, 46, 231, 33, 102, 97, 110, 117, 65, 52 };
        private static byte[] byte_51244 = new byte[] { 117, 106, 97, 122, 117, 0, 35, 225, 111, 34, 102, 109, 48, 79, 46, 236, 120, 34, 107, 102, 117 };
        private static byte[] byte_5125A = new byte[] { 113, 109, 112, 40, 127, 70, 96, 231, 110, 110, 96 };
        private static byte[] byte_51266 = new byte[] { 100, 123, 97, 40, 127, 70, 96, 238, 100, 117, 112 };
        private static byte[] byte_51272 = new byte[] { 104, 112, 107, 102, 48, 70, 47, 242, 102, 103 };
        private static byte[] byte_5127D = new byte[] { 114, 99, 104, 100, 105, 0, 51, 232, 100, 99, 118, 123 };
        private static byte[] byte_5128A = new byte[] { 105, 119, 118, 122, 105, 0, 53, 240, 33, 101, 113, 113, 99 };
        private static byte[] byte_51298 = new byte[] { 104, 102, 97, 123, 48, 79, 38, 160, 108, 99, 118, 107, 120 };

        internal static bool HasMessage()
        {
            return V_CHAT_MSG_STR.Length != 0;
        }

        /// <summary>
        /// Returns false only when no replay is active, the prompt is closed and the key is not 28,
        /// which leaves the event for other handlers; every other path consumes the key and redraws
        /// the bottom bar with the current buffer.
        /// </summary>
        internal static bool w_ChatMessage(s_SysEvent arg)
        {
            if (Replay.State == ReplayState.Playing)
            {
                // During playback, key 28 freezes the replay and puts "paused" in the buffer, so
                // the bottom bar shows it.
                if (arg.KeyboardState == 28)
                {
                    V_CHAT_MSG_STR.Clear();
                    V_CHAT_MSG_STR.Append("paused");
                    Replay.State = ReplayState.Paused;
                }
            }
            else if (Replay.State == ReplayState.Paused)
            {
                if (arg.KeyboardState == 28)
                {
                    Replay.State = ReplayState.Playing;
                    V_CHAT_MSG_STR.Clear();
                }
            }
            else if (V_CHAT_MSG_STR.Length == 0)
            {
                if (arg.KeyboardState != 28)
                {
                    V_CHAT_MSG_STR.Clear();
                    return false;
                }

                V_CHAT_MSG_STR.Append('_');
                TextInputHandler.EnterInput(V_CHAT_MSG_STR, '_'.ToString());
            }
            else
            {
                if (arg.KeyboardState == 28)
                {
                    // A buffer holding only the cursor means nothing was typed: the key is ignored
                    // and the prompt stays open.
                    if (V_CHAT_MSG_STR.Length - 1 != 0)
                    {
                        // The cursor is stripped before parsing so the cheat tables and the
                        // network see the bare text.
                        V_CHAT_MSG_STR.Remove(V_CHAT_MSG_STR.Length - 1, 1);

                        // The parser works on a copy of the flags; a recognised code is broadcast
                        // with w_NetSendCommand16 rather than written back to LevelProc here.
                        var cheats = LevelProc.V_CHEAT_CODE;

                        if (w_ParseCheatCode(V_CHAT_MSG_STR.ToString(), ref cheats))
                        {
                            NetProc.w_NetSendCommand16(cheats);
                        }
                        else
                        {
                            w_SendChatMessage(V_CHAT_MSG_STR.ToString());
                        }

                        V_CHAT_MSG_STR.Clear();
                    }
                }
                else if (arg.KeyboardState == 14)
                {
                    if (V_CHAT_MSG_STR.Length > 1)
                    {
                        // Deletes the character just before the trailing cursor. With only the
                        // cursor left (length 1), nothing is removed.
                        V_CHAT_MSG_STR.Remove(V_CHAT_MSG_STR.Length - 2, 1);
                    }
                }
                else
                {
                    if (arg.field_B == 0)
                    {
                        if (arg.Char >= 0x20 && arg.Char <= 0x7f)
                        {
                            // The limit of 30 includes the cursor, so at most 29 printable
                            // characters can be typed; inserting at Length - 1 keeps the cursor
                            // last.
                            if (V_CHAT_MSG_STR.Length < 30)
                            {
                                V_CHAT_MSG_STR.Insert(V_CHAT_MSG_STR.Length - 1, (char)arg.Char);
                            }
                        }
                    }
                }
            }

            MapFrameProc.w_DrawBottomBar("msg: " + V_CHAT_MSG_STR.ToString(), 0);
            return true;
        }

        /// <summary>
        /// Does nothing offline or for an empty string. The size passed is the text length plus
        /// five, so "hi" gives 7. The zero written after the copied bytes ends the text inside the
        /// command's buffer.
        /// </summary>
        internal static void w_SendChatMessage(string msg)
        {
            if (NetProc.V_NET_IS_CONNECTED)
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    var command = new s_CommandChat
                    {
                        Command = 0xf
                    };

                    var bytes = Encoding.ASCII.GetBytes(msg);
                    for (int index = 0; index < bytes.Length; index++)
                    {
                        command.Msg[index] = bytes[index];
                    }

                    command.Msg[bytes.Length] = 0;

                    NetProc.w_NetSendCommand(msg.Length + 4 + 1, command);

                    MapFrameProc.w_PrepareMessage("message sent to opponent", 36);
                }
            }
        }

        /// <summary>
        /// Draws str into the message image and starts the countdown. A null or empty str instead
        /// hides layer 13 and stops the timer, which is how sub_19ED0 turns it off.
        /// </summary>
        internal static void w_ShowMsg(string str, int playerId, ushort time)
        {
            if (!string.IsNullOrEmpty(str))
            {
                ParamsContainer.V_IMAGE_PTR = V_MESSAGE_IMG;

                VideoProc.w_ClearImage(0);
                TextProc.V_CUR_FONT_PTR = TextProc.V_FONT;

                if (playerId == 0)
                {
                    TextProc.w_SetTextColor(0xf6);
                }
                else
                {
                    TextProc.w_SetTextColor(0xf3);
                }

                // Centres the text in the 240-pixel strip: a measured width of 100 gives x = 70.
                var x = (240 - TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, str)) / 2;

                TextProc.w_PrintString(x, 0, str);

                VideoProc.V_VIDEOLAYERS[13].Active_old = 1;
                V_CHAT_TIMER = time;
            }
            else
            {
                VideoProc.V_VIDEOLAYERS[13].Active_old = 0;
                V_CHAT_TIMER = 0;
            }
        }


        /// <summary>
        /// Called once per tick. Each counter runs down to zero and then clears what it owns:
        /// word_5951C empties the main map message, and V_CHAT_TIMER switches layer 13 off. A time
        /// of 3 passed to w_ShowMsg keeps the line up for three calls.
        /// </summary>
        internal static void sub_19F94(s_SysEvent sysEvent)
        {
            if (MapFrameProc.word_5951C != 0)
            {
                MapFrameProc.word_5951C--;
                if (MapFrameProc.word_5951C == 0)
                {
                    MapFrameProc.V_MAIN_MAP_MSG = string.Empty;
                }
            }

            if (V_CHAT_TIMER != 0)
            {
                V_CHAT_TIMER--;
                if (V_CHAT_TIMER == 0)
                {
                    VideoProc.V_VIDEOLAYERS[13].Active_old = 0;
                }
            }
        }

        /// <summary>
        /// Resets every message area, allocates the 2400-byte image buffer, and places layer 13 at
        /// (72,160) with transparent blitting. It then fills all three SavedPlaces with one start
        /// cell taken from player 0's town hall or, if there is none, from the first object player
        /// 0 owns.
        /// </summary>
        internal static void sub_19DB4()
        {
            MapFrameProc.word_5951C = 0;
            MapFrameProc.V_MAIN_MAP_MSG = string.Empty;
            LeftBarProc.V_LEFT_BAR_MSG = string.Empty;
            V_CHAT_TIMER = 0;

            V_MESSAGE_IMG.BodyPtr = MemoryProc.w_AllocMemoryBuf<WarStream>(240 * 10);

            VideoProc.V_VIDEOLAYERS[13].PosX = 72;
            VideoProc.V_VIDEOLAYERS[13].PosY = 160;
            VideoProc.V_VIDEOLAYERS[13].SizeX = 240;
            VideoProc.V_VIDEOLAYERS[13].SizeY = 10;
            VideoProc.V_VIDEOLAYERS[13].ImagePtr = V_MESSAGE_IMG;
            VideoProc.V_VIDEOLAYERS[13].ProcessProc = VideoProc.w_ImageOverImageTrans;

            var point = new Point(0, 0);

            if (V_TOWN_HALL_PTR[0] == null)
            {
                for (var index = 0; index < LevelProc.V_OBJECTS_PTR.Length; index++)
                {
                    if (LevelProc.V_OBJECTS_PTR[index].PlayerId == 0)
                    {
                        point.X = LevelProc.V_OBJECTS_PTR[index].MapX;
                        point.Y = LevelProc.V_OBJECTS_PTR[index].MapY;
                        break;
                    }
                }
            }
            else
            {
                point.X = V_TOWN_HALL_PTR[0].MapX;
                point.Y = V_TOWN_HALL_PTR[0].MapY;
            }

            // Shifts the point up-left and clamps each axis to 0..63: a town hall at (3,40) gives
            // (-4,35), then (0,35). If no object is found, (0,0) clamps back to (0,0).
            point.X -= 7;
            point.Y -= 5;

            if (point.X < 0)
            {
                point.X = 0;
            }

            if (point.X > 63)
            {
                point.X = 63;
            }

            if (point.Y < 0)
            {
                point.Y = 0;
            }

            if (point.Y > 63)
            {
                point.Y = 63;
            }

            for (int index = 0; index < 3; index++)
            {
                LevelProc.V_COUNTERS.SavedPlaces[index].X = point.X;
                LevelProc.V_COUNTERS.SavedPlaces[index].Y = point.Y;
            }
        }

        internal static void sub_19ED0()
        {
            // The message layer goes off with its image.
            w_ShowMsg(null, 0, 0);
            V_MESSAGE_IMG.w_FreeImage();
        }

        /// <summary>
        /// Lower-cases the input, then tries the fixed codes first and the level-jump prefixes
        /// second; true means the text was taken as a cheat and must not be sent as chat.
        /// </summary>
        private static bool w_ParseCheatCode(string str, ref e_CheatCodes cheats)
        {
            str = str.ToLower();

            if (sub_12A2C(str, ref cheats))
            {
                return true;
            }

            return sub_1295C(str, ref cheats);
        }

        /// <summary>
        /// Each match XOR-toggles its flag, so entering the same code again switches it off. The
        /// four tables checked after the CorwinOfAmber test are only recognised while that flag is
        /// already set.
        /// </summary>
        private static bool sub_12A2C(string str, ref e_CheatCodes cheats)
        {
            if (!w_DecodeCheatCode(str, byte_51218))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_CorwinOfAmber;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_5125A))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_PotOfGold;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_51266))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_EyeOfNewt;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_51272))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_IronForge;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_5127D))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_SallyShears;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_5128A))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_HurryUpGuys;
                return true;
            }

            if (cheats.HasFlag(e_CheatCodes.e_CheatCodes_CorwinOfAmber) == false)
            {
                return false;
            }

            if (!w_DecodeCheatCode(str, byte_51244))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_ThereCanBeOnlyOne;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_51228))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_YoursTruly;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_51234))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_CrushingDefeat;
                return true;
            }

            if (!w_DecodeCheatCode(str, byte_51298))
            {
                cheats ^= e_CheatCodes.e_CheatCodes_IdesOfMarch;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Also needs CorwinOfAmber. "orc" or "human" followed by 1..12 sets the player race and
        /// restarts at a computed level: "orc5" gives 4*2+120 = 128 and "human5" gives 127. The
        /// race is set even if the number is missing or out of range. Online the text is swallowed
        /// by returning true. Offline it returns false, and the caller's w_SendChatMessage then
        /// sends nothing because there is no connection.
        /// </summary>
        private static bool sub_1295C(string str, ref e_CheatCodes cheats)
        {
            if (cheats.HasFlag(e_CheatCodes.e_CheatCodes_CorwinOfAmber) == false)
            {
                return false;
            }

            if (str.StartsWith("orc"))
            {
                if (NetProc.V_NET_IS_CONNECTED)
                {
                    return true;
                }

                LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = 1;

                int num;
                if (int.TryParse(str.Substring(3, str.Length - 3), out num) && num > 0 && num <= 12)
                {
                    LevelProc.V_COUNTERS.V_CUR_LEVEL_ID = (short)((num - 1) * 2 + 120); // [120;142]
                    MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
                }
            }
            else if (str.StartsWith("human"))
            {
                if (NetProc.V_NET_IS_CONNECTED)
                {
                    return true;
                }

                LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = 0;

                int num;
                if (int.TryParse(str.Substring(5, str.Length - 5), out num) && num > 0 && num <= 12)
                {
                    LevelProc.V_COUNTERS.V_CUR_LEVEL_ID = (short)((num - 1) * 2 + 119); // [119;141]
                    MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true on any mismatch and false only on an exact match. Character i is compared
        /// with table byte i XORed with the low byte of a mask that starts at 0x01010101 and
        /// rotates left by one each step, so the mask bytes run 01, 02, 04 … 80 and then repeat. A
        /// length difference fails at once.
        /// </summary>
        private static bool w_DecodeCheatCode(string ebx, byte[] esi)
        {
            uint edx = 0x01010101;
            if (ebx.Length != esi.Length)
            {
                return true;
            }

            for (int i = 0; i < ebx.Length; i++)
            {
                byte ah = (byte)((esi[i] ^ edx) & 0xff);

                byte al = (byte)ebx[i];
                if (ah != al)
                {
                    return true;
                }

                edx = (edx << 1) | (edx >> 31);
            }
            return false;
        }
    }
}
