using WinWar.MainMenu.Pages;
using WinWar.Network;
using System.Collections.Generic;

namespace WinWar.New
{
    /// <summary>
    /// Предоставляет методы, отвечающие за инициализацию элементов главного меню игры.
    /// </summary>
    public interface IMenuDialogProvider
    {
        /// <summary>
        /// Подготавливает страницы главного меню для работы.
        /// </summary>
        /// <param name="V_MAIN_MENU_RPOC_ARRAY">массив страниц, используемый для отображения и страницами.</param>
        /// <param name="session">Сессия обмена данными между клиентом и сервером в сетевой игре.</param>
        void InitMainMenu(List<MenuPageBase> V_MAIN_MENU_RPOC_ARRAY, NetworkSession session);

        /// <summary>
        /// Подготавливает страницы игрового меню для работы.
        /// </summary>
        /// <param name="gameMenu">массив страниц, используемый для отображения и страницами.</param>
        /// <param name="session">Сессия обмена данными между клиентом и сервером в сетевой игре.</param>
        void InitGameMenu(List<MenuPageBase> gameMenu, NetworkSession session);
    }
}
