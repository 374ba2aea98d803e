using WinWar.Core.Animation;

namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The outro shown when the last level is won: the humans' victory movie (hintro2) or the
    /// orcs' (ointro2).
    /// </summary>
    internal class AnimationSceneGameFinal : AnimationSceneBase
    {
        public AnimationSceneGameFinal(EventProc eventManager) : base(eventManager)
        {
        }

        internal void w_ShowOuttro()
        {
            w_ExecDrawProc(new[]
            {
                new AnimationData(AnimprocId.Ani_SelectMovieFile, LevelProc.V_LEVEL_DATA.V_PLAYER_RACE == 0 ? 1 : 3),
                new AnimationData(AnimprocId.Ani_ShowOframe1),
                new AnimationData(AnimprocId.Ani_PlayFullFlic),
                new AnimationData(AnimprocId.Ani_CloseMovieFile),
                new AnimationData(AnimprocId.Ani_Stop)
            }, true);
        }

        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
