/*
 * Base for actions that are only executed, never animated: AnimateAction throws.
 */
using System;
using WinWar.Core.Game;

namespace WinWar.Game.GameActions
{
    internal abstract class AnimationErrorAction : GameActionBase
    {
        internal override void AnimateAction(s_Object obj)
        {
            throw new NotSupportedException();
        }
    }
}
