using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.OS;
using Android.Views;
using WinWar.Core;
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
                if (states.Count == 0 || states[states.Count - 1] != state)
                {
                    states.Add(state);
                }
                if (activity.IsFinishing)
                {
                    break;
                }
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
            var second = RunToMainMenuAndQuit(folder);

            Assert.Contains(e_GameStates.e_GameStates_ShowIntro, first);
            Assert.Contains(e_GameStates.e_GameStates_MainMenu, first);
            Assert.DoesNotContain(e_GameStates.e_GameStates_ShowIntro, second);
            Assert.Contains(e_GameStates.e_GameStates_MainMenu, second);
            Assert.Equal(e_GameStates.e_GameStates_ExitGame, second[second.Count - 1]);
        }
    }
}
