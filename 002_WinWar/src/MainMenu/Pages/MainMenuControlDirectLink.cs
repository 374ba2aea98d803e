using WinWar.Core;
using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    /// <summary>
    /// Shows the direct link panel with five empty parameter slots; the result is ignored, and the
    /// game type page follows.
    /// </summary>
    class MainMenuControlDirectLink : MenuPageBase
    {
        public MainMenuControlDirectLink(NetworkSession session) : base(session) { }

        public override void Run()
        {
            object[] args = new object[5];
            w_ShowBoxPanel_old(388, 16, 0, 70, args);
            V_CUR_MAIN_MENU = 2;
        }
    }
}
