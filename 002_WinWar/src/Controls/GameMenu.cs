/*
 * Runs the in-game menu. A loop shows a panel chosen by the player's race and sends the selected
 * entry to the save, load, options, restart, quit or resume handler. The loop repeats until a
 * handler reports that the menu should close. Handlers that end or restart the game do so only by
 * setting MainProc.V_GAME_MAIN_STATE, which takes effect after Run returns. Each dialog sits
 * between a pair of w_ShowBoxButtons calls, true before and false after. The options entry runs
 * whatever page is in slot 2 of a six-slot page list, which a menu dialog provider may fill or
 * replace.
 */
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.Controls.GameMenu;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.New;

namespace WinWar.Controls
{
    public class GameMenu : MenuPageBase
    {
        private readonly List<MenuPageBase> _gameMenu ;
        internal GameMenu(NetworkSession session, MenuDialogProvider menuDialogProvider) : base(session)
        {
            // There are six slots so a provider can place pages by index. Only slot 2, the options
            // page, is filled here; the others stay null unless InitGameMenu sets them.
            _gameMenu = new List<MenuPageBase>() {null, null, new GameMenuOptions(session), null, null, null};
            // With a null provider the list stays as built above.
            menuDialogProvider?.InitGameMenu(_gameMenu, session);
        }
        
        public override void Run()
        { 
            w_ShowBoxButtons(true, true);
            bool _continue = false;
            while (!_continue)
            {
                // The panel id is offset by the player's race, so each race gets its own panel. A
                // result outside 0 to 5 matches no case, so _continue stays false and the panel is
                // shown again.
                int b = w_ShowBoxPanel_old(370 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 10, 120, 20);
                switch (b)
                {
                    case 0:
                        // A cancelled or failed save returns false, so the menu comes back instead
                        // of closing.
                        _continue = w_ShowSaveGame();
                        break;
                    case 1:
                        _continue = w_ShowLoadGame();
                        // MainProc.word_516B0 records whether a load was started.
                        MainProc.word_516B0 = _continue;
                        break;
                    case 4:
                        _continue = sub_1AB50();
                        break;
                    case 2:
                        w_GameMenu_Options();
                        _continue = true;
                        break;
                    case 3:
                        // The menu closes whether or not the restart is confirmed; only a yes
                        // changes the game state.
                        if (w_ShowMessageBox("Are you sure you want to restart the scenario?", 376))
                        {
                            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
                        }
                        _continue = true;
                        break;
                    case 5:
                        _continue = true;
                        break;
                }
            }

            w_ShowBoxButtons(false, true);
        }

        internal void w_GameMenu_Options()
        {
            _gameMenu[2].Run();
        }

        internal bool w_ShowLoadGame()
        {
            bool _cancelled = false;
            w_ShowBoxButtons(true, true);
            // V_MENU_SAVED_GAME is overwritten even when the dialog is cancelled.
            MainMenuProc.V_MENU_SAVED_GAME = sub_1498C(10, ref _cancelled, 372 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE);
            w_ShowBoxButtons(false, true);
            if (_cancelled)
            {
                return false;
            }
            // During a network game loading is refused, though the picked save remains in
            // V_MENU_SAVED_GAME.
            if (NetProc.V_NET_IS_CONNECTED)
            {
                return false;
            }
            if (MainMenuProc.V_MENU_SAVED_GAME == null)
            {
                return false;
            }
            // A load is signalled through the restart-level state, with the selected save left in
            // V_MENU_SAVED_GAME.
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
            return true;
        }

        internal void w_ShowHelp()
        {
            w_ShowBoxButtons(true, false);
            // Clears the display buffer, then registers palette 0 from resource 257 before showing
            // panel 255.
            SystemProc.memset_(MainProc.Display, 64000, 0);
            ResourceProc.w_ReadResourceHeader(257, 0);
            WarStream palette = null;
            palette = ResourceProc.w_ExtractResource(palette, 0);
            PaletteProc.w_RegisterPalette(0, palette, 255);
            w_ShowBoxPanel_old(255, 10, 0, 0);
            w_ShowBoxButtons(false, false);
        }

        internal bool sub_1AB50()
        {
            w_ShowBoxButtons(true, true);
            // Choice 0 quits the program and choice 2 returns to the main menu. Any other choice
            // returns false, so the game menu is shown again.
            int choice = w_ShowBoxPanel_veryold(393 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 70, 10, 17, new object[] { 0 });
            w_ShowBoxButtons(false, true);
            if (choice == 0)
            {
                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_ExitGame;
                return true;
            }
            if (choice == 2)
            {
                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                return true;
            }
            return false;
        }

        internal bool w_ShowSaveGame()
        {
            int cancelled = 0;
            w_ShowBoxButtons(true, true);
            var _save = w_ShowSaveGameMenu(10, 391 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, ref cancelled);
            // On cancel the buttons are restored here, because this path returns before the common
            // restore below.
            if (cancelled != 0)
            {
                w_ShowBoxButtons(false, true);
                return false;
            }
            // In a network game a null save shows no error and the method returns true, so the
            // menu closes. Offline, a null save shows the error and returns false.
            if (!NetProc.V_NET_IS_CONNECTED && _save == null)
            {
                w_ShowMessageBox("Error saving game!", 374);
            }
            w_ShowBoxButtons(false, true);
            if (_save != null)
            {
                _save.w_SaveGame();
                return true;
            }
            return NetProc.V_NET_IS_CONNECTED;
        }

    }
}
