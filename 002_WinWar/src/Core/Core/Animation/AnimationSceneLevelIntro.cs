using WinWar.Core.Api.Common.Enums;

namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The movie before a campaign level: omap01 to omap12 for the orcs, hmap01 to hmap12 for
    /// the humans. The levels after the twelfth (the demo levels) have none.
    /// </summary>
    internal class AnimationSceneLevelIntro : AnimationSceneBase
    {
        public AnimationSceneLevelIntro(EventProc eventManager) : base(eventManager)
        {
        }

        internal void w_ShowLevelIntro(Race race, int levelId)
        {
            if (levelId >= 12)
            {
                return;
            }
            int movie = (race == Race.Orcs ? 9 : 21) + levelId;
            w_PlayMovie(movie);
        }

        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
