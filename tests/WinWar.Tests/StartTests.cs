/*
 * Drives the Android activity through start-up by sending key presses until it quits. The recorded
 * state sequence shows that the intro plays only on the first start over a files folder. Two more
 * tests run main-menu pages directly. One uses a subclass of the army page whose panel display
 * presses buttons. The other checks that the connection page's old panel display passes its
 * argument list to the close proc.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.OS;
using Android.Views;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Game;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWarApp.Platfrom;
using Xunit;

namespace WinWar.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Starts the activity over the files folder, skips what it shows with Esc until the main
        /// menu, quits with Q, and returns the states it went through.
        /// </summary>
        private static List<e_GameStates> RunToMainMenuAndQuit(string filesFolder)
        {
            var activity = new MainActivity { FilesDir = new Java.IO.File(filesFolder) };
            activity.PerformCreate(new Bundle());
            var states = new List<e_GameStates>();
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 30)
            {
                var state = MainProc.V_GAME_MAIN_STATE;
                // Only changes of state are kept, so the list is the sequence of states visited.
                if (states.Count == 0 || states[states.Count - 1] != state)
                {
                    states.Add(state);
                }
                if (activity.IsFinishing)
                {
                    break;
                }
                // Roughly every 500 ms one key press is sent, the 10 ms window being wider than
                // the 5 ms sleep: one key in the main menu and another in every other state.
                if (clock.ElapsedMilliseconds % 500 < 10)
                {
                    int key = state == e_GameStates.e_GameStates_MainMenu ? 16 : 1;
                    activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, key));
                    activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, key));
                }
                Thread.Sleep(5);
            }
            return states;
        }

        [Fact]
        public void TheIntroPlaysOnTheFirstStartOnly()
        {
            string folder = TestPlatform.FilesFolder();
            MainProc.V_PREFERENCES = new s_Preferences(3, -1, -1, 3, 3);

            var first = RunToMainMenuAndQuit(folder);
            // The second start uses the same folder, so whatever the first start wrote there is
            // seen.
            var second = RunToMainMenuAndQuit(folder);

            Assert.Contains(e_GameStates.e_GameStates_ShowIntro, first);
            Assert.Contains(e_GameStates.e_GameStates_MainMenu, first);
            Assert.DoesNotContain(e_GameStates.e_GameStates_ShowIntro, second);
            Assert.Contains(e_GameStates.e_GameStates_MainMenu, second);
            Assert.Equal(e_GameStates.e_GameStates_ExitGame, second[second.Count - 1]);
        }

        /// <summary>
        /// The army page, its panel's archers' increase button pressed twice where the player
        /// would tap it, then left with Cancel.
        /// </summary>
        private class ArmyPage : MainMenuControlSetArmy
        {
            internal List<object> Shown;
            internal string TotalBefore;

            public ArmyPage() : base(new NetworkSession(EventProc.Instance)) { }

            public override int w_ShowBoxPanel(MenuPanel menuResource, int videolayer, int x, int y, List<object> args)
            {
                menuResource.SetVideoLayer(videolayer);
                // field_6 and Shown hold the same list, so the edits the button clicks make to the
                // panel's arguments can be read back from Shown.
                menuResource.field_6 = Shown = args;
                // Argument 14 is the total as text, kept before the clicks to compare with
                // afterwards.
                TotalBefore = (string)args[14];
                menuResource.w_MenuPanel_Init();
                menuResource.w_MenuPanel_Show();
                ControlBase archersUp = menuResource.Controls.Find(control => control.Type == 2 && control.BtnId == 1);
                archersUp.w_ProcessMenuButtonClick();
                archersUp.w_ProcessMenuButtonClick();
                return 1;
            }
        }

        [Fact]
        public void TheArmyPagesTotalsFollowItsButtons()
        {
            LevelTests.LoadCampaignLevel(0);
            ResourceProc.w_ReadResourceHeader(245, 0);
            ResourceProc.w_ExtractImage(ref WinWar.Controls.FormBase.V_MENU_BACKGROUND, null);
            var page = new ArmyPage();

            page.Run();

            // Two clicks raise argument 1 by 2 from dword_51660[1], and the total by 2 as well.
            Assert.Equal(GameProc.dword_51660[1] + 2, page.Shown[1]);
            Assert.Equal((int.Parse(page.TotalBefore) + 2).ToString(), page.Shown[14]);
        }

        [Fact]
        public void APanelsEditsReachTheArgumentsItsPageGaveIt()
        {
            LevelTests.LoadCampaignLevel(0);
            // The menu's background, as the main menu loads it.
            ResourceProc.w_ReadResourceHeader(245, 0);
            ResourceProc.w_ExtractImage(ref WinWar.Controls.FormBase.V_MENU_BACKGROUND, null);
            var page = new MainMenuControlNetType(new NetworkSession(EventProc.Instance));
            // The connection page's panel hands its argument list to its close proc (argument 0).
            var arguments = new object[] { new ParamsBoolDelegate(parameters => { parameters[1] = 7; return true; }), 0 };

            // The return of 0 and argument 1 set to 7 show that the close proc was called with
            // this same array.
            Assert.Equal(0, page.w_ShowBoxPanel_old(397, 16, 0, 70, arguments));
            Assert.Equal(7, arguments[1]);
        }
    }
}
