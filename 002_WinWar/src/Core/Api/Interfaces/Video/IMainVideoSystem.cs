namespace WinWar.Core.Api.Interfaces.Video
{
    /// <summary>
    /// Screen setup interface returned by IVideoSystemSetup.GetMainVideoSystem.
    /// </summary>
    public interface IMainVideoSystem
    {
        /// <summary>
        /// Создание экрана
        /// </summary>
        void w_InitScreen2();
    }
}
