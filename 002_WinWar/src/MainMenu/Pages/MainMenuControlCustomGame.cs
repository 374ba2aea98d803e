/*
 * Shows the custom game panel and turns the chosen option into the next V_CUR_MAIN_MENU value. The
 * panel id depends on whether the session is connected. Several branches also change session or
 * server state.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Network;
using WinWar.Network.Drivers;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlCustomGame : MenuPageBase
    {
        public MainMenuControlCustomGame(NetworkSession session) : base(session){ }

        public override void Run()
        {
            // With this flag set the page is skipped and V_CUR_MAIN_MENU goes straight back to 0.
            if (FormBase.word_5176A)
            {
                V_CUR_MAIN_MENU = 0;
                return;
            }

            w_ShowSystemControlMsg();
            var panelId = 383;
            if (_session.V_SESSION_IS_CONNECTED)
                panelId = 390;

            var option = w_ShowBoxPanel_veryold(panelId, 0x46, 0x10, 0, null);


            switch (option)
            {
                case 0:
                    // The level starts when there is no connection, or when byte_593DB is already
                    // 6. On a first connected pass the else path sets it to 6, so the next pass
                    // through option 0 starts the level.
                    if (_session.V_SESSION_IS_CONNECTED == false || MainMenuProc.byte_593DB == 6)
                    {
                        w_SetNewGameState(e_GameStates.e_GameStates_StartLevel);
                        V_CUR_MAIN_MENU = 0x10;
                        break;
                    }
                    // Flips the server role rather than setting it, so each connected pass with
                    // byte_593DB not 6 toggles it.
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    MainMenuProc.byte_593DB = 6;
                    V_CUR_MAIN_MENU = 6;
                    break;
                case 1:
                    // Leaving closes the session when connected or when word_5176A is set, then
                    // returns to 0. Otherwise it goes to 4.
                    if (_session.V_SESSION_IS_CONNECTED == true || FormBase.word_5176A)
                    {
                        _session.w_Net_CloseSession();
                        V_CUR_MAIN_MENU = 0;
                    }
                    else
                    {
                        V_CUR_MAIN_MENU = 4;
                    }
                    break;
                case 2:
                    V_CUR_MAIN_MENU = 8;
                    break;
                case 3:
                    V_CUR_MAIN_MENU = 7;
                    break;
                case 4:
                    V_CUR_MAIN_MENU = 9;
                    break;
                default:
                    // Any other result returns with V_CUR_MAIN_MENU unchanged.
                    return;
            }
        }
    }
}
