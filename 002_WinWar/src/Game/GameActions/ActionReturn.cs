/*
 * Walks the unit back and then hands it to sub_1CD50. Planning queues Move with Return as the
 * follow-up, and execution defers to the shared checks before calling sub_1CD50.
 */
using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionReturn : AnimationErrorAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var unit = (s_Unit)obj;
            if (unit.sub_10D34())
            {
                return true;
            }
            // With range checking on, a lost or out-of-range target makes sub_2EEFC replace the
            // action.
            if (this.sub_2EEFC(unit, e_Action.e_Action_Return, true))
            {
                return true;
            }
            unit.sub_1CD50();
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Return);
        }
    }
}
