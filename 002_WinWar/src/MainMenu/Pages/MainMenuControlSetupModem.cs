using WinWar.Network;

namespace WinWar.MainMenu.Pages
{
    /// <summary>
    /// Modem setup page with no action.
    /// </summary>
    class MainMenuControlSetupModem : MenuPageBase
    {
        public MainMenuControlSetupModem(NetworkSession session) : base(session) { }

        public override void Run()
        {
        }
    }
}
