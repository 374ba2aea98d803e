namespace WinWar.Core.Api.Interfaces.Video
{
    /// <summary>
    /// Factory for the two video services. The old screen and the movie player are obtained
    /// separately.
    /// </summary>
    public interface IVideoSystemSetup
    {
        /// <summary>
        /// Возвращает старую видеосистему из программы. Устаревший метод
        /// </summary>
        /// <returns>Реализация старого экрана</returns>
        IMainVideoSystem GetMainVideoSystem();
        
        /// <summary>
        /// Возвращает видеопроигрыватель.
        /// </summary>
        /// <returns>Реализация видеопроигрывателя</returns>
        IMoviesProvider GetMoviesProvider();
    }
}
