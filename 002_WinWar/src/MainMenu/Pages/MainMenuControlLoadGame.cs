/*
 * Asks sub_1498C for a saved game and sets word_516B0 to the inverse of hasSavedGames. A result
 * with word_593D4 equal to 1, set by option 1 of the main page, starts play; any other result goes
 * to 0xE; no result returns to 0. word_593D4 is reset to 0 on every path.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlLoadGame : MenuPageBase
    {
        public MainMenuControlLoadGame(NetworkSession session) : base(session){ }

        public override void Run()
        {
            var hasSavedGames = false;
            MainMenuProc.V_MENU_SAVED_GAME = sub_1498C(10, ref hasSavedGames, 372);
            MainProc.word_516B0 = !hasSavedGames;

            if (MainMenuProc.V_MENU_SAVED_GAME != null)
            {
                if (MainMenuProc.word_593D4 == 1 )
                {
                    w_SetNewGameState(e_GameStates.e_GameStates_PlayMap);
                    V_CUR_MAIN_MENU = 0x10;
                }
                else
                {
                    V_CUR_MAIN_MENU = 0xE;
                }
            }
            else
            {
                V_CUR_MAIN_MENU = 0;
            }
            MainMenuProc.word_593D4 = 0;
            return;
        }
    }
}
