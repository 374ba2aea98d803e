using System;
using WinWar.Core.Api.Common.Enums;
using WinWar.Core.Api.Interfaces.Video;
using WinWar.Core.VideoSystem;

namespace WinWar.Core.Api.Classic.Video
{
    /// <summary>
    /// The game's own screen (VideoProc) and its own logo and level intro screens.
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
            return this;
        }

        public void ShowLogo()
        {
            new LogoProc(_eventManager).w_ShowLogo();
        }

        public void ShowLevelIntroMovie(Race race, int levelId)
        {
            throw new NotImplementedException();
        }
    }
}
