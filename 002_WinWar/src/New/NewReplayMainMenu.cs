using System;
using System.IO;
using System.Linq;
using WinWar.Controls;
using WinWar.Core;
using WinWar.MainMenu.Pages;
using WinWar.Network;

namespace WinWar.New
{
    /// <summary>
    /// The replay chooser: the load page's panel lists the newest seven recordings of the files
    /// folder's REPLAYS, and the one picked plays as the game's map play.
    /// </summary>
    internal class NewReplayMainMenu : MenuPageBase
    {
        private string[] _files;

        public NewReplayMainMenu(NetworkSession session) : base(session)
        {
        }

        public override void Run()
        {
            string dir = Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "REPLAYS");
            _files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.w1r").OrderByDescending(f => f).Take(7).ToArray() : new string[0];
            if (_files.Length == 0)
            {
                w_ShowBoxPanel_old(374, 17, 16, 70, new object[] { "No replays recorded." });
                V_CUR_MAIN_MENU = 0;
                return;
            }
            var panel = ExtractPanel(372);
            panel.MenuLabels[0].Text = "Replays";
            int result = w_ShowBoxPanel(panel, 10, 52, 23, new System.Collections.Generic.List<object> { new MenuDelegate(w_ListReplays) });
            // Results of 7 or more mean cancel; an empty slot is said and the list shows again.
            if (result >= 7)
            {
                V_CUR_MAIN_MENU = 0;
            }
            else if (result >= _files.Length)
            {
                w_ShowBoxPanel_old(374, 17, 16, 70, new object[] { "No replay there." });
            }
            else
            {
                Replay.FileName = _files[result];
                Replay.State = ReplayState.Preparing;
                LevelProc.V_COUNTERS.IsCustomMap = 1;
                w_SetNewGameState(e_GameStates.e_GameStates_PlayMap);
                V_CUR_MAIN_MENU = 0x10;
            }
        }

        /// <summary>
        /// Each slot shows its recording's name, the time it was recorded.
        /// </summary>
        private void w_ListReplays(MainMenu.s_MenuResource menu)
        {
            for (int i = 0; i < _files.Length; i++)
            {
                menu.field_16[i].Text = (i + 1) + ". " + Path.GetFileNameWithoutExtension(_files[i]);
            }
        }
    }
}
