using System.Text;
using WinWar.Core;
using WinWar.Core.Api.New;

namespace WinWar.New.Localization
{
    /// <summary>
    /// A language also serves resources by id, so the text and font for a language come through the
    /// same provider.
    /// </summary>
    public interface ILocalizable : IResourcesProvider
    {
        /// <summary>
        /// Получает имя языка, отображающееся в алфавите.
        /// </summary>
        string GetName();
        
        /// <summary>
        /// Выбор шрифта для текущего языка.
        /// </summary>
        /// <param name="resourceId">Hd0-ид ресурса</param>
        /// <returns>Описание шрифта</returns>
        s_Font GetFont(int resourceId);

        /// <summary>
        /// Получает кодировку для чтения текста
        /// </summary>
        Encoding GetEncoding();

        /// <summary>
        /// Инициализирует локализацию перед заргузкой игры
        /// </summary>
        void Setup();
        
        /// <summary>
        /// Локализация элементов интерфейса
        /// </summary>
        /// <param name="str">Слово для замены</param>
        /// <returns>Слово на текущем языке</returns>
        string GetInterface(string str);
        
        /// <summary>
        /// Локализация слов отрисовки меню
        /// </summary>
        /// <param name="str">Слово для замены</param>
        /// <returns>Слово на текущем языке</returns>
        string GetMenu(string str);
    }
}
