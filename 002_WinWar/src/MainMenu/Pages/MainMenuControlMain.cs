/*
 * Runs the first menu page. It hides video layer 15, refreshes screen images and clears word_516B0
 * and word_5176A. It then shows panel 261 while V_IS_MENU_WAIT_USER is true, and maps the chosen
 * option to V_CUR_MAIN_MENU.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.New;
using WinWar.Network;
using WinWar.Network.Drivers;

namespace WinWar.MainMenu.Pages
{
    public class MainMenuControlMain : MenuPageBase
    {
        internal static bool V_IS_MENU_WAIT_USER;

        public MainMenuControlMain(NetworkSession session) :  base(session){ }
        public override void Run()
        {      
            VideoProc.V_VIDEOLAYERS[15].Active = false;
            VideoProc.w_ProcessScreenImages();
            MainProc.word_516B0 = false;
            MainMenuControlMain.V_IS_MENU_WAIT_USER = true;
            FormBase.word_5176A = false;

            var option = w_ShowBoxPanel_veryold(261, 0x46, 0x10, 0x00, null);
            
            switch (option)
            {
                // Options 0 and 1 both go to 2 and differ only in word_593D4 (0 or 1), which the
                // load and network-type pages read.
                case 0:
                    MainMenuProc.word_593D4 = 0;
                    V_CUR_MAIN_MENU = 2;
                    break;
                case 1:
                    MainMenuProc.word_593D4 = 1;
                    V_CUR_MAIN_MENU = 2;
                    break;
                case 2:
                    V_CUR_MAIN_MENU = 1;
                    break;
                case 3:
                    w_SetNewGameState(e_GameStates.e_GameStates_ExitGame);
                    V_CUR_MAIN_MENU = 0x10;
                    break;
                // Other results keep the current V_CUR_MAIN_MENU value.
                default:
                    break;
            }

            // Demo mode overrides whatever the switch chose.
            if (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_DemoMode)
            {
                V_CUR_MAIN_MENU = 0x10;
            }
            V_IS_MENU_WAIT_USER = false;
        }
    }
}
