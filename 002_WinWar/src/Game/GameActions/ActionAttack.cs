using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    /// <summary>
    /// An ordered attack on an object: the unit goes into reach, then strikes each round of its
    /// attack animation until the target is gone. An attack on a wall cell strikes the wall; on
    /// another position with no object it takes the nearest enemy in sight there, or stops.
    /// </summary>
    internal class ActionAttack : AnimationAttackAction
    {
        private readonly e_Action _action;

        internal ActionAttack(e_Action action)
        {
            _action = action;
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var unit = (s_Unit)obj;
            if (unit.TargetPointer == null && LevelProc.V_LOGIC_MAP_PTR.w_CheckMapPoint(unit.TargetX, unit.TargetY, LogicTypes.LogicType12))
            {
                // A wall on the target cell is struck from within reach (AnimateAction's wall
                // damage) until it is rubble, with the mana check of any other attack.
                if (!unit.w_IsTargetInRange2())
                {
                    unit.w_SetActionToDo(e_Action.e_Action_Stop);
                    return true;
                }
                if (this.w_IsEnoughManaToAttack(unit))
                {
                    unit.Direction = unit.w_DirectionToTarget();
                    this.w_DoSwordSound(unit);
                }
                return true;
            }
            if (unit.TargetPointer == null && _action == e_Action.e_Action_AttackPosition)
            {
                if (!AiProc.w_FindAiTarget(unit, true, e_Action.e_Action_Attack1))
                {
                    unit.w_SetActionToDo(e_Action.e_Action_Stop);
                }
                return true;
            }
            return this.sub_1143C(unit, _action, true);
        }

        internal override void PlanAction(s_Object obj)
        {
            var unit = (s_Unit)obj;
            if (unit.TargetPointer != null && unit.w_IsTargetInRange2())
            {
                obj.w_SetActionToDo2(_action, e_Action.e_Action_Stop);
                return;
            }
            obj.w_SetActionToDo2(e_Action.e_Action_Move, _action);
        }
    }
}
