/*
 * Base for actions whose animation step does nothing.
 */
using WinWar.Core.Game;

namespace WinWar.Game.GameActions
{
    internal abstract class AnimationSkipAction : GameActionBase
    {
        internal override void AnimateAction(s_Object obj)
        {
        }
    }
}
