using System;

namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The intro shown on the first run.
    /// </summary>
    internal class AnimationSceneGameIntro : AnimationSceneBase
    {
        public AnimationSceneGameIntro(EventProc eventManager) : base(eventManager)
        {
        }

        internal void w_ShowIntro()
        {
            throw new NotImplementedException();
        }

        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
