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
            w_PlayMovie(LevelProc.V_LEVEL_DATA.V_PLAYER_RACE == 0 ? 1 : 3);
        }

        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
