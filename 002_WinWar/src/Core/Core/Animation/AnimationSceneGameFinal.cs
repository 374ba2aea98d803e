using System;

namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The outro shown when the last level is won.
    /// </summary>
    internal class AnimationSceneGameFinal : AnimationSceneBase
    {
        public AnimationSceneGameFinal(EventProc eventManager) : base(eventManager)
        {
        }

        internal void w_ShowOuttro()
        {
            throw new NotImplementedException();
        }

        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
