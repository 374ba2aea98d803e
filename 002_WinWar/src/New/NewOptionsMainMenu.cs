/*
 * Shows an options page built on panel resource 389, with rows for replay auto-recording and
 * language plus a version line. The choices are applied only when the dialog returns 0. Each
 * combobox and its Dec/Inc pair share a BtnId that indexes the values list passed to
 * w_ShowBoxPanel. That list is read back afterwards: index 2 holds the replay setting and index 3
 * the language index.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.New.Localization;

namespace WinWar.New
{
    internal class NewOptionsMainMenu : MenuPageBase
    {
        private MenuPanel _panel;
        /// <summary>
        /// The major, minor and build numbers of the executing assembly, for example 1.2.3.
        /// </summary>
        private string _vesrion;

        public NewOptionsMainMenu(NetworkSession session) :base(session)
        {
            _panel = new MenuPanel();
            var okButton = new ControlButton(_panel);
            okButton.Text = new MainMenu.s_MenuText() {Text = "OK"};
            okButton.PosX = 20;
            okButton.PosY = 90;
            okButton.BtnId = 0;
            _vesrion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            _panel.Controls.Add(okButton);
        }

        public override void Run()
        {
            var panel = ExtractPanel(389);
            // The first four controls of the resource panel are dropped. Its show and close
            // callback ids are set to -1, meaning none.
            panel.Controls.RemoveRange(0, 4);
            panel.MenuBack.BeforeCloseId = -1;
            panel.MenuBack.BeforeShowId = -1;
            panel.MenuLabels[0].Text = "Options";
            var replayLabel = new MainMenu.s_MenuLabel();
            // Type 2 labels are right-aligned at PosX when shown, so this label ends at 120, where
            // the decrement button starts.
            replayLabel.Type = 2;
            replayLabel.PosX = 120;
            replayLabel.PosY = 22;
            replayLabel.Text = "Replay";
            panel.MenuLabels.Add(replayLabel);
            var replayCombo = new ControlCombobox(panel);
            replayCombo.Strings.Add("Off");
            replayCombo.Strings.Add("Auto");
            replayCombo.Type = 3;
            replayCombo.PosX = 170;
            replayCombo.PosY = 22;
            replayCombo.BtnId = 2;
            panel.Controls.Add(replayCombo);
            var replayDec = new ControlDec(panel);
            replayDec.Flags = 1;
            replayDec.PosX = 120;
            replayDec.PosY = 20;
            replayDec.ImageOffset1 = ControlImages.ButtonDec1;
            replayDec.ImageOffset2 = ControlImages.ButtonDec2;
            replayDec.BtnId = 2;
            // MaxVal is the number of combobox strings, here 2, for Off and Auto.
            replayDec.MaxVal = replayCombo.Strings.Count;
            panel.Controls.Add(replayDec);
            var replayInc = new ControlInc(panel);
            replayInc.Flags = 1;
            replayInc.PosX = 200;
            replayInc.PosY = 20;
            replayInc.ImageOffset1 = ControlImages.ButtonInc1;
            replayInc.ImageOffset2 = ControlImages.ButtonInc2;
            replayInc.MaxVal = replayCombo.Strings.Count;
            replayInc.BtnId = 2;
            panel.Controls.Add(replayInc);

            var languageLabel = new MainMenu.s_MenuLabel();
            languageLabel.Type = 2;
            languageLabel.PosX = 120;
            languageLabel.PosY = 42;
            languageLabel.Text = "Language";
            panel.MenuLabels.Add(languageLabel);
            var languageCombo = new ControlCombobox(panel);
            languageCombo.Type = 3;
            languageCombo.PosX = 170;
            languageCombo.PosY = 42;
            // Combobox entries follow the order of Entities, so the chosen value indexes Entities
            // directly.
            foreach (var e in LocalizationProvider.Entities)
            {
                languageCombo.Strings.Add(e.GetName());
            }
            languageCombo.BtnId = 3;
            panel.Controls.Add(languageCombo);
            var languageDec = new ControlDec(panel);
            languageDec.Flags = 1;
            languageDec.PosX = 120;
            languageDec.PosY = 40;
            languageDec.ImageOffset1 = ControlImages.ButtonDec1;
            languageDec.ImageOffset2 = ControlImages.ButtonDec2;
            languageDec.MaxVal = languageCombo.Strings.Count;
            languageDec.BtnId = 3;
            panel.Controls.Add(languageDec);
            var languageInc = new ControlInc(panel);
            languageInc.Flags = 1;
            languageInc.PosX = 200;
            languageInc.PosY = 40;
            languageInc.ImageOffset1 = ControlImages.ButtonInc1;
            languageInc.ImageOffset2 = ControlImages.ButtonInc2;
            languageInc.MaxVal = languageCombo.Strings.Count;
            languageInc.BtnId = 3;
            panel.Controls.Add(languageInc);

            var versionLabel = new MainMenu.s_MenuLabel();
            // Type 1 labels are neither centered nor right-aligned; they print starting at PosX.
            versionLabel.Type = 1;
            versionLabel.PosX = 120;
            versionLabel.PosY = 120;
            versionLabel.Text = "Version: ";
            panel.MenuLabels.Add(versionLabel);
            var versionValue = new MainMenu.s_MenuLabel();
            versionValue.Type = 1;
            versionValue.PosX = 180;
            versionValue.PosY = 120;
            versionValue.Text = _vesrion;
            panel.MenuLabels.Add(versionValue);

            // Slots 0 and 1 are unused zeros. Slot 2 starts at 1 when auto-recording is on, and
            // slot 3 at the current language's index.
            var values = new System.Collections.Generic.List<object>(new object[] { 0, 0,Replay.AutoRecording ? 1 : 0, LocalizationProvider.Entities.IndexOf(LocalizationProvider.SelectedLocal)});
            if (w_ShowBoxPanel(panel, 16, 0, 70, values) == 0)
            {
                // On OK the chosen language is selected and set up, and auto-recording turns on
                // when slot 2 is 1.
                LocalizationProvider.SelectedLocal = LocalizationProvider.Entities[(int) values[3]];
                LocalizationProvider.SelectedLocal.Setup();
                Replay.AutoRecording = (int) values[2] == 1;
            }
            // The main menu page is reset to 0 whether or not the dialog was confirmed.
            V_CUR_MAIN_MENU = 0;
        }
    }
}
