using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    /// <summary>
    /// Modem setup page with no action: back to the modem page.
    /// </summary>
    class MainMenuControlSetupModem : MenuPageBase
    {
        public MainMenuControlSetupModem(NetworkSession session) : base(session) { }

        public override void Run()
        {
            V_CUR_MAIN_MENU = 10;
        }
    }
}
