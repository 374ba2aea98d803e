/*
 * Chooses the two races through a box panel and, when connected, uses the same alternating control
 * rounds as the other setup pages. Offline or on the server, panel 406 shows the player's race
 * first and the opponent's second. The client uses panel 407 with the order swapped, so argument 0
 * always holds the server side's race. A changed pair sets word_593CE and byte_593DB, and the
 * values are stored on a result of 0.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Network;
using static WinWar.Controls.MainMenuProc;
using static WinWar.Core.LevelProc;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlSetRace : MenuPageBase
    {
        public MainMenuControlSetRace(NetworkSession session) : base(session) { }

        public override void Run()
        {
            bool wasServer = NetProc.V_NET_IS_SERVER;
            FormBase.word_51768 = 0;
            ShowRacePanel();
            if (_session.V_SESSION_IS_CONNECTED)
            {
                while (true)
                {
                    word_593CE = false;
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                    ShowRacePanel();
                    if (word_593CE == false)
                        break;
                }
                // An odd number of rounds leaves NetProc.V_NET_IS_SERVER opposite to its start;
                // this flip restores it and shows the message again.
                if (NetProc.V_NET_IS_SERVER != wasServer)
                {
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                }
            }
            FormBase.word_51768 = 1;
            VideoProc.w_ProcessScreenImages();
            V_CUR_MAIN_MENU = byte_593DB;
        }
        void ShowRacePanel()
        {
            object[] args = new object[2];
            int result;
            if (!_session.V_SESSION_IS_CONNECTED || _session.V_SESSION_IS_SERVER)
            {
                args[0] = (int)V_LEVEL_DATA.V_PLAYER_RACE;
                args[1] = (int)V_LEVEL_DATA.V_OPPONENT_RACE;
                result = w_ShowBoxPanel_old(406, 16, 0, 70, args);
            }
            else
            {
                args[0] = (int)V_LEVEL_DATA.V_OPPONENT_RACE;
                args[1] = (int)V_LEVEL_DATA.V_PLAYER_RACE;
                result = w_ShowBoxPanel_old(407, 16, 0, 70, args);
            }
            // Any nonzero result leaves both races as they were.
            if (result != 0)
                return;
            if (!_session.V_SESSION_IS_CONNECTED || _session.V_SESSION_IS_SERVER)
            {
                if (V_LEVEL_DATA.V_PLAYER_RACE != (int)args[0] || V_LEVEL_DATA.V_OPPONENT_RACE != (int)args[1])
                {
                    word_593CE = true;
                    byte_593DB = 5;
                }
                V_LEVEL_DATA.V_PLAYER_RACE = (short)(int)args[0];
                V_LEVEL_DATA.V_OPPONENT_RACE = (short)(int)args[1];
            }
            else
            {
                // On the client, args[1] is its own race, so the comparison and the store are
                // mirrored.
                if (V_LEVEL_DATA.V_PLAYER_RACE != (int)args[1] || V_LEVEL_DATA.V_OPPONENT_RACE != (int)args[0])
                {
                    word_593CE = true;
                    byte_593DB = 5;
                }
                V_LEVEL_DATA.V_PLAYER_RACE = (short)(int)args[1];
                V_LEVEL_DATA.V_OPPONENT_RACE = (short)(int)args[0];
            }
        }
    }
}
