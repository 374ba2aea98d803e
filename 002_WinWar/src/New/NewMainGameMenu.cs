using System.Collections.Generic;
using WinWar.Controls;
using WinWar.MainMenu.Pages;
using WinWar.Network;


namespace WinWar.New
{
    internal class NewMainGameMenu : MainMenuControlMain
    {
        public NewMainGameMenu(NetworkSession session) : base(session)
        {
            
        }

        /// <summary>
        /// Adds an Options button 17 pixels below control 2, and a Watch replay button 17 pixels
        /// below that, with its images. They are added on every call to the panel passed in.
        /// </summary>
        public override int w_ShowBoxPanel(MenuPanel menuResource, int videolayer, int x, int y, List<object> args)
        {
            var templateButton = menuResource.Controls[2];
            var optionsButton = new ControlButton(menuResource);
            optionsButton.Text = new MainMenu.s_MenuText() { Text = "@1O@2ptions" };
            optionsButton.PosX = templateButton.PosX;
            optionsButton.BtnId = 4;
            optionsButton.HotKey = 79;
            optionsButton.ImageOffset1 = templateButton.ImageOffset1;
            optionsButton.ImageOffset2 = templateButton.ImageOffset2;
            optionsButton.PosY = (short) (templateButton.PosY + 17);
            menuResource.Controls.Add(optionsButton);
            var replayButton = new ControlButton(menuResource);
            replayButton.Text = new MainMenu.s_MenuText() { Text = "@1W@2atch replay" };
            replayButton.PosX = templateButton.PosX;
            replayButton.BtnId = 5;
            replayButton.HotKey = 87;
            replayButton.ImageOffset1 = templateButton.ImageOffset1;
            replayButton.ImageOffset2 = templateButton.ImageOffset2;
            replayButton.PosY = (short) (optionsButton.PosY + 17);
            menuResource.Controls.Add(replayButton);
            var retval = base.w_ShowBoxPanel(menuResource, videolayer, x, y, args);
            if (retval == 4)
            {
                // Button id 4 leads to main menu page 17, which MenuDialogProvider fills with
                // NewOptionsMainMenu.
                V_CUR_MAIN_MENU = 17;
            }
            else if (retval == 5)
            {
                // Button id 5 leads to page 18, the replay chooser.
                V_CUR_MAIN_MENU = 18;
            }
            return retval;
        }
    }
}
