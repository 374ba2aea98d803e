/*
 * Supplies the classic video pieces to the game. One VideoProc, made with this object and kept for
 * its whole life, serves as the main video system. The logo and each level intro movie are played
 * by a fresh scene built on the shared event manager.
 */
using WinWar.Core.Api.Common.Enums;
using WinWar.Core.Api.Interfaces.Video;
using WinWar.Core.Core.Animation;
using WinWar.Core.VideoSystem;

namespace WinWar.Core.Api.Classic.Video
{
    /// <summary>
    /// The game's own screen (VideoProc), its logo (LogoProc) and its level intro movies.
    /// </summary>
    public class ClassicVideoSystemSetup : IVideoSystemSetup, IMoviesProvider
    {
        private EventProc _eventManager;
        private VideoProc _videoProc = new VideoProc();

        public ClassicVideoSystemSetup(EventProc eventManager)
        {
            _eventManager = eventManager;
        }

        public IMainVideoSystem GetMainVideoSystem()
        {
            return _videoProc;
        }

        public IMoviesProvider GetMoviesProvider()
        {
            // This object is its own movies provider.
            return this;
        }

        public void ShowLogo()
        {
            new LogoProc(_eventManager).w_ShowLogo();
        }

        public void ShowLevelIntroMovie(Race race, int levelId)
        {
            // Levels from 12 on show no movie, because the scene returns before playing anything.
            new AnimationSceneLevelIntro(_eventManager).w_ShowLevelIntro(race, levelId);
        }
    }
}
