/*
 * Plays a race's intro movie for a level id, or the logo.
 */
using WinWar.Core.Api.Common.Enums;

namespace WinWar.Core.Api.Interfaces.Video
{
    public interface IMoviesProvider
    {
        void ShowLevelIntroMovie(Race race, int levelId);

        void ShowLogo();
    }
}
