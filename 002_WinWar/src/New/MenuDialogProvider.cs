using System.Collections.Generic;
using WinWar.MainMenu.Pages;
using WinWar.Network;

namespace WinWar.New
{
    public class MenuDialogProvider : IMenuDialogProvider 
    {

        /// <summary>
        /// No-op by default; subclasses may fill the null game-menu slots.
        /// </summary>
        public virtual void InitGameMenu(List<MenuPageBase> gameMenu, NetworkSession session)
        {
        }

        /// <summary>
        /// Replaces main page 0 and page 12. Adding a null and then the options page puts the
        /// options page at index 17, provided the list holds 16 entries on entry, and the replay
        /// chooser at 18.
        /// </summary>
        public virtual void InitMainMenu(List<MenuPageBase> V_MAIN_MENU_RPOC_ARRAY, NetworkSession session)
        {
            
            V_MAIN_MENU_RPOC_ARRAY[0] = new NewMainGameMenu(session);
            V_MAIN_MENU_RPOC_ARRAY[12] = new NewNetworkMenu(session);
            V_MAIN_MENU_RPOC_ARRAY.Add(null);
            V_MAIN_MENU_RPOC_ARRAY.Add(new NewOptionsMainMenu(session));
            V_MAIN_MENU_RPOC_ARRAY.Add(new NewReplayMainMenu(session));
        }
    }
}
