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
            var optionsButton = w_AddButtonBelow(menuResource, menuResource.Controls[2], "@1O@2ptions", 4, 79);
            w_AddButtonBelow(menuResource, optionsButton, "@1W@2atch replay", 5, 87);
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

        /// <summary>
        /// A button with the images of the one above it, 17 pixels below it.
        /// </summary>
        private static ControlButton w_AddButtonBelow(MenuPanel menuResource, ControlBase above, string text, short btnId, short hotKey)
        {
            var button = new ControlButton(menuResource);
            button.Text = new MainMenu.s_MenuText() { Text = text };
            button.PosX = above.PosX;
            button.BtnId = btnId;
            button.HotKey = hotKey;
            button.ImageOffset1 = above.ImageOffset1;
            button.ImageOffset2 = above.ImageOffset2;
            button.PosY = (short) (above.PosY + 17);
            menuResource.Controls.Add(button);
            return button;
        }
    }
}
