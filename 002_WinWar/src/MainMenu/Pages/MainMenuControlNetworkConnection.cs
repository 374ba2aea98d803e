/*
 * Sets up a network game. Unless word_593D4 sends it straight to page 3, it resets the army
 * counts, starts the network driver and shows panel 397, whose callback starts the session. On
 * success it marks the net as connected, gives server and client opposite races, switches the game
 * state to map play and moves to page 16. Any failure or cancel closes the session and drops a
 * pending saved game.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Game;
using WinWar.Network;
using static WinWar.Core.LevelProc;
using static WinWar.Core.MainProc;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlNetworkConnection : MenuPageBase
    {
        public MainMenuControlNetworkConnection(NetworkSession session) : base(session) { }

        public override void Run()
        {
            if (MainMenuProc.word_593D4 != 0)
            {
                V_CUR_MAIN_MENU = 3;
                return;
            }
            // The loop runs over dword_51660's length, so V_DEFAULT_ARMY must be at least as long;
            // both hold 14 entries.
            for (int i = 0; i < GameProc.dword_51660.Length; i++)
                GameProc.dword_51660[i] = V_DEFAULT_ARMY[i];
            MainMenuProc.V_MAIN_MENU_DIALOG_TEXT = "Connection failure!";
            if (!InitDriver())
            {
                // If Escape or key code 46 is held when the driver fails, the page returns to page
                // 0; otherwise it shows page 15 with the failure text set above.
                if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.ESC] != 0 || KeyboardProc.V_KEY_PRESSED_STATES[46] != 0)
                {
                    V_CUR_MAIN_MENU = 0;
                }
                else
                {
                    V_CUR_MAIN_MENU = 15;
                }
                _session.w_Net_CloseSession();
            }
            else
            {
                // Cleared first, so only StartSession, run by the panel, can report a live
                // session.
                _session.V_SESSION_IS_CONNECTED = false;
                // A nonzero panel result counts as a cancel even if StartSession already
                // connected; the session is then closed below.
                if (w_ShowBoxPanel_old(397, 16, 0, 70, new object[] { new ParamsBoolDelegate(StartSession) }) != 0)
                {
                    V_CUR_MAIN_MENU = 0;
                }
                else if (_session.V_SESSION_IS_CONNECTED)
                {
                    MainMenuProc.byte_593DB = 5;
                    V_CUR_MAIN_MENU = 5;
                }
                else
                {
                    V_CUR_MAIN_MENU = 15;
                }
                if (V_CUR_MAIN_MENU != 5)
                {
                    _session.w_Net_CloseSession();
                    if (MainMenuProc.V_MENU_SAVED_GAME != null)
                    {
                        MainMenuProc.V_MENU_SAVED_GAME.Close();
                        MainMenuProc.V_MENU_SAVED_GAME = null;
                    }
                }
                else
                {
                    NetProc.V_NET_IS_CONNECTED = true;
                    V_CHEAT_CODE = 0;
                    // The server plays race 1 and the client race 0, so the two ends hold mirrored
                    // race values.
                    if (_session.V_SESSION_IS_SERVER)
                    {
                        V_LEVEL_DATA.V_PLAYER_RACE = 1;
                        V_LEVEL_DATA.V_OPPONENT_RACE = 0;
                    }
                    else
                    {
                        V_LEVEL_DATA.V_PLAYER_RACE = 0;
                        V_LEVEL_DATA.V_OPPONENT_RACE = 1;
                    }
                    w_SetNewGameState(e_GameStates.e_GameStates_PlayMap);
                    V_CUR_MAIN_MENU = 16;
                    NetProc.V_NET_IS_SERVER = _session.V_SESSION_IS_SERVER;
                    MainProc.word_516B2 = 1;
                }
            }
        }
        bool StartSession(System.Collections.Generic.List<object> parameters)
        {
            _session.V_SESSION_IS_CONNECTED = _session.w_Session_Start();
            return true;
        }
        bool InitDriver()
        {
            if (_session.w_Session_InitDriver() == false)
                return false;
            // Registered only after the driver comes up, so RestoreProc gets the close handler
            // only for a driver that started.
            RestoreProc.w_SetupRestore(_session.w_Net_CloseSession);
            return true;
        }

        internal static int[] V_DEFAULT_ARMY = new int[] { 3, 1, 1, 1, 1, 1, 1, 3, 1, 1, 1, 1, 1, 1 };
    }
}
