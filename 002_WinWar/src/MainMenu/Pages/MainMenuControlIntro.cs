/*
 * Switches the game state to e_GameStates_ShowIntro and sets V_CUR_MAIN_MENU to 0x10, the value
 * other pages also use after changing game state.
 */
using WinWar.Core;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlIntro : MenuPageBase
    {
        public MainMenuControlIntro(NetworkSession session) :  base(session){ }

        public override void Run()
        {
            w_SetNewGameState(e_GameStates.e_GameStates_ShowIntro);
            V_CUR_MAIN_MENU = 0x10;
        }
    }
}
