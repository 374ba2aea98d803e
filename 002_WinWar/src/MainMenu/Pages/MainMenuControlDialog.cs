/*
 * Shows panel 374 with V_MAIN_MENU_DIALOG_TEXT as its only parameter, ignores the result and
 * always sets V_CUR_MAIN_MENU back to 0.
 */
using WinWar.Controls;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlDialog : MenuPageBase
    {
        public MainMenuControlDialog(NetworkSession session) : base(session){ }

        public override void Run()
        {
            var obj = new object[]{MainMenuProc.V_MAIN_MENU_DIALOG_TEXT};
            this.w_ShowBoxPanel_veryold(374, 0x46, 0x10, 0x11, obj);
            V_CUR_MAIN_MENU = 0;
            return;
        }
    }
}
