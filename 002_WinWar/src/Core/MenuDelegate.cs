using WinWar.MainMenu;

namespace WinWar.Core
{
    /// <summary>
    /// A menu handler that gets the menu it belongs to.
    /// </summary>
    public delegate void MenuDelegate(s_MenuResource menu);
}
