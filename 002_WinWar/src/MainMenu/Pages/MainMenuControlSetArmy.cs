/*
 * Edits the army counts in GameProc.dword_51660 through a box panel. The counts are fourteen
 * entries split into two groups of seven, and the panel used depends on the races and the
 * connection state. When connected, the page also loads the player's race image into video layer
 * 14 and then alternates control: each round flips NetProc.V_NET_IS_SERVER, shows who has control
 * and shows the panel again. Rounds continue while the last panel committed a change. Afterwards
 * the control flag is flipped back if it ended on the opposite side, the image is freed, and the
 * next page comes from byte_593DB.
 */
using System.Collections.Generic;
using System.Linq;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.Network;
using static WinWar.Controls.MainMenuProc;
using static WinWar.Controls.FormBase;
using static WinWar.Core.LevelProc;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlSetArmy : MenuPageBase
    {
        public MainMenuControlSetArmy(NetworkSession session) : base(session) { }
        public override void Run()
        {
            bool wasServer = NetProc.V_NET_IS_SERVER;
            // Totals are worked out before the first panel so that arguments 14 and 15 start
            // filled. The list here has 14 entries, so the write-back in CountArmyTotals is
            // skipped.
            CountArmyTotals(GameProc.dword_51660.ToList().Cast<object>().ToList());
            if (_session.V_SESSION_IS_CONNECTED)
            {
                // The image is picked by resource 472 plus the player's race; the server's image
                // goes at x 192 and the client's at x 6.
                ResourceProc.w_ReadResourceHeader(472 + V_LEVEL_DATA.V_PLAYER_RACE, 0);
                ResourceProc.w_ExtractImage(ref V_RACE_IMAGE, null);

                if (_session.V_SESSION_IS_SERVER)
                    VideoProc.V_VIDEOLAYERS[14].PosX = 192;
                else
                    VideoProc.V_VIDEOLAYERS[14].PosX = 6;
                VideoProc.V_VIDEOLAYERS[14].PosY = 77;
                VideoProc.V_VIDEOLAYERS[14].SizeX = V_RACE_IMAGE.SizeX;
                VideoProc.V_VIDEOLAYERS[14].SizeY = V_RACE_IMAGE.SizeY;
                VideoProc.V_VIDEOLAYERS[14].ImagePtr = V_RACE_IMAGE;
                VideoProc.V_VIDEOLAYERS[14].ProcessProc = VideoProc.w_ImageOverImage;
                VideoProc.V_VIDEOLAYERS[14].Active_old = 1;
                VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();

                // The layer stays active only when V_SET_ARMY_IS_HIDDEN is true; ToggleRaceImage
                // switches between the two states.
                if (!V_SET_ARMY_IS_HIDDEN)
                    VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
            }
            // word_51768 is 0 while this page's panels run and is set back to 1 before the screen
            // is redrawn at the end.
            word_51768 = 0;
            ShowArmyPanel();
            if (_session.V_SESSION_IS_CONNECTED)
            {
                while (true)
                {
                    // While the image is shown, it is switched off for the control message and
                    // switched back on before the panel.
                    if (V_SET_ARMY_IS_HIDDEN)
                    {
                        VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();
                        VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
                    }
                    word_593CE = false;
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                    if (V_SET_ARMY_IS_HIDDEN)
                    {
                        VideoProc.V_VIDEOLAYERS[14].Active_old = 1;
                        VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();
                    }
                    ShowArmyPanel();
                    if (word_593CE == false)
                        break;
                }
                // Each round flips the flag once, so an odd number of rounds leaves it opposite to
                // its start. Example: starting as server with two rounds (one change, then none)
                // ends as server with no extra flip; with one round, this flip and message restore
                // it.
                if (NetProc.V_NET_IS_SERVER != wasServer)
                {
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                }
                VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();
                VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
                V_RACE_IMAGE.w_FreeImage();
            }
            word_51768 = 1;
            VideoProc.w_ProcessScreenImages();
            V_CUR_MAIN_MENU = byte_593DB;
        }
        /// <summary>
        /// Each group's total adds count minus 1 for every count above 1, so a count of 1 or less
        /// adds nothing. Example: 3,1,1,1,1,1,1 gives 2, which is what V_DEFAULT_ARMY yields for
        /// both groups.
        /// </summary>
        void CountArmyTotals(List<object> args)
        {
            int total = 0;
            int count;
            for (int i = 0; i < 7; i += 1)
            {
                count = (int)args[i];
                if (count > 1)
                    total += count - 1;
            }
            V_STRING_BUFFER2 = total.ToString();
            total = 0;
            for (int i = 0; i < 7; i += 1)
            {
                count = (int)args[i + 7];
                if (count > 1)
                    total += count - 1;
            }
            V_STRING_BUFFER3 = total.ToString();
            // As the panel's click proc, the totals it shows (arguments 14 and 15) follow.
            if (args.Count > 15)
            {
                args[14] = V_STRING_BUFFER2;
                args[15] = V_STRING_BUFFER3;
            }
        }
        void ShowArmyPanel()
        {
            // Argument layout: 0 to 13 are the army counts, 14 and 15 the total strings, and 16 to
            // 18 the image toggle, the vertical text proc and the totals proc.
            object[] args = new object[19];
            for (int i = 0; i < GameProc.dword_51660.Length; i++)
                args[i] = GameProc.dword_51660[i];
            args[14] = V_STRING_BUFFER2;
            args[15] = V_STRING_BUFFER3;
            args[16] = new MenuDelegate(ToggleRaceImage);
            args[17] = new MenuDelegate(w_SetArmyVerticalText);
            args[18] = new ParamsDelegate(CountArmyTotals);
            int panelId = 0;
            if (_session.V_SESSION_IS_CONNECTED)
            {
                if (_session.V_SESSION_IS_SERVER)
                {
                    // The client swaps the roles, so both ends compute 398 + 2 × server race +
                    // client race. Example: server race 1 and client race 0 give 400 on each side;
                    // offline uses 402.
                    panelId = 398 + V_LEVEL_DATA.V_PLAYER_RACE * 2 + V_LEVEL_DATA.V_OPPONENT_RACE;
                }
                else
                {
                    panelId = 398 + V_LEVEL_DATA.V_OPPONENT_RACE * 2 + V_LEVEL_DATA.V_PLAYER_RACE;
                }
            }
            else
            {
                panelId = 402;
            }
            if (V_SET_ARMY_IS_HIDDEN)
            {
                // While the image is shown, stru_5175C is set to the image's area before the panel
                // opens and reset to -1 after it.
                SetImageArea();
            }
            if (w_ShowBoxPanel_old(panelId, 16, 0, 70, args) == 0)
            {
                // A change counts only when the result is 0 and at least one count differs from
                // dword_51660.
                bool changed = false;
                for (int i = 0; i < GameProc.dword_51660.Length; i++)
                {
                    if ((int)args[i] != GameProc.dword_51660[i])
                    {
                        changed = true;
                        break;
                    }
                }
                if (changed)
                {
                    int firstTotal = 0, secondTotal;
                    for (int entry = 0; entry < 7; entry += 1)
                    {
                        int count = (int)args[entry];
                        if (count > 1)
                        {
                            firstTotal += count - 1;
                        }
                    }
                    secondTotal = 0;
                    for (int entry = 0; entry < 7; entry += 1)
                    {
                        int count = (int)args[entry + 7];
                        if (count > 1)
                            secondTotal += count - 1;
                    }
                    // The first group's total must be above zero; the second is checked only when
                    // connected. A rejected edit shows panel 374 and leaves dword_51660 and
                    // word_593CE as they were.
                    if (firstTotal == 0 || (secondTotal == 0 && _session.V_SESSION_IS_CONNECTED))
                    {
                        w_ShowBoxPanel_old(374, 17, 16, 70, new object[] { "Army total was zero!\nThe changes could not be made." });
                    }
                    else
                    {
                        for (int i = 0; i < GameProc.dword_51660.Length; i++)
                            GameProc.dword_51660[i] = (int)args[i];
                        word_593CE = true;
                    }
                    // Set for any differing edit, even a rejected one.
                    byte_593DB = 5;
                }
            }
            ResetImageArea();
        }
        void SetImageArea()
        {
            stru_5175C.Left = VideoProc.V_VIDEOLAYERS[14].PosX;
            stru_5175C.Top = VideoProc.V_VIDEOLAYERS[14].PosY;
            stru_5175C.Height = VideoProc.V_VIDEOLAYERS[14].SizeY;
            stru_5175C.Width = VideoProc.V_VIDEOLAYERS[14].SizeX;
            // Right and Bottom are inclusive edges: Left 192 with Width 100 gives Right 291.
            stru_5175C.Right = (short)(stru_5175C.Left + stru_5175C.Width - 1);
            stru_5175C.Bottom = (short)(stru_5175C.Top + stru_5175C.Height - 1);
        }
        void ResetImageArea()
        {
            // Setting -1 in every field clears the area.
            stru_5175C.Left = -1;
            stru_5175C.Top = -1;
            stru_5175C.Height = -1;
            stru_5175C.Width = -1;
            stru_5175C.Right = -1;
            stru_5175C.Bottom = -1;
        }
        void ToggleRaceImage(s_MenuResource menu)
        {
            if (V_SET_ARMY_IS_HIDDEN)
            {
                V_SET_ARMY_IS_HIDDEN = false;
                VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();
                VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
                ResetImageArea();
            }
            else
            {
                V_SET_ARMY_IS_HIDDEN = true;
                VideoProc.V_VIDEOLAYERS[14].Active_old = 1;
                VideoProc.V_VIDEOLAYERS[14].w_ExtendDrawAreaIfNeeded();
                SetImageArea();
            }
        }
        void w_SetArmyVerticalText(s_MenuResource menu)
        {
            if (!_session.V_SESSION_IS_CONNECTED)
                return;
        }

        /// <summary>
        /// When true, the race image layer is active; the value persists across Run calls on the
        /// same instance.
        /// </summary>
        bool V_SET_ARMY_IS_HIDDEN;
        string V_STRING_BUFFER2;
        string V_STRING_BUFFER3;
        WarImage V_RACE_IMAGE = new WarImage();
    }
}
