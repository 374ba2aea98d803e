/*
 * Plans an attack order by choosing the pair of actions passed to w_SetActionToDo2. AI type 1
 * players move and then attack a position. Melee units that have a ResponseTarget move and then
 * attack relatively. All others attack relatively and then wait. AnimateAction and ExecuteAction
 * throw NotSupportedException.
 */
using System;
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionSub_20FAC : GameActionBase
    {
        internal override void AnimateAction(s_Object obj)
        {
            throw new NotSupportedException();
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            throw new NotSupportedException();
        }

        internal override void PlanAction(s_Object obj)
        {
            if (LevelProc.V_LEVEL_DATA.V_AI_TYPE[obj.PlayerId] == 1)
            {
                obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_AttackPosition);
                return;
            }
            bool isMeleeTypeUnit = false;
            // Types 10 to 14 never count as melee, whatever their range. These are the same types
            // that spend mana in AnimationAttackAction. Any other type counts as melee when its
            // range is at most 1.
            if (obj.Type >= 10 && obj.Type <= 14)
            {
                isMeleeTypeUnit = false;
            }
            else
            {
                isMeleeTypeUnit = ObjectStats.V_RANGE[obj.Type] <= 1;
            }
            if (isMeleeTypeUnit && obj.ResponseTarget != null)
            {
                obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_RelativeAttack);
                return;
            }
            obj.w_SetActionToDo2(e_Action.e_Action_RelativeAttack, e_Action.e_Action_Wait);
        }
    }
}
