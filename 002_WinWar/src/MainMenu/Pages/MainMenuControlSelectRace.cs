/*
 * Shows the race selection panel after clearing IsCustomMap. Options 0 and 1 set V_PLAYER_RACE to
 * 1 and 0 and start the level. Option 2 marks a custom map, sets byte_593DB to 5 and goes to 5.
 * Option 3 goes back to 2. Any other result leaves V_CUR_MAIN_MENU unchanged.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.New;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlSelectRace : MenuPageBase
    {
        public MainMenuControlSelectRace(NetworkSession session) : base(session){ }

        public override void Run()
        {
            LevelProc.V_COUNTERS.IsCustomMap = 0;
            var option = w_ShowBoxPanel_veryold(381, 0x46, 0x10, 0, null);
            switch (option)
            {
                case 0:
                    LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = 1;
                    w_SetNewGameState(e_GameStates.e_GameStates_StartLevel);
                    V_CUR_MAIN_MENU = 0x10;
                    break;
                case 1:
                    LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = 0;
                    w_SetNewGameState(e_GameStates.e_GameStates_StartLevel);
                    V_CUR_MAIN_MENU = 0x10;
                    break;
                case 2:
                    LevelProc.V_COUNTERS.IsCustomMap = 1;
                    MainMenuProc.byte_593DB = 5;
                    V_CUR_MAIN_MENU = 5;
                    break;
                case 3:
                    V_CUR_MAIN_MENU = 2;
                    break;
            }
            return;
        }
    }
}
