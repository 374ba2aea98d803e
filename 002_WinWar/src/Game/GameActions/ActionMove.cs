using System;
using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    /// <summary>
    /// Walks a unit cell by cell along its planned route to TargetX, TargetY or to its target
    /// object, wherever that has gone, then starts the action that was planned to follow.
    /// </summary>
    internal class ActionMove : GameActionBase
    {
        /// <summary>
        /// Called at the start of each cell of the walk script: takes the next cell, or ends the
        /// walk.
        /// </summary>
        internal override void AnimateAction(s_Object obj)
        {
            var unit = (s_Unit)obj;
            if (unit.TargetPointer != null && (unit.TargetPointer.Flags & (ObjectFlags.Inactive207 | ObjectFlags.Super_20F)) != 0)
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
                return;
            }
            if (w_IsArrived(unit, 0))
            {
                w_Arrive(unit);
                return;
            }
            if (unit.TargetPointer != null && (unit.TargetX != unit.TargetPointer.MapX || unit.TargetY != unit.TargetPointer.MapY))
            {
                // The target object has moved: the walk heads for its new cell.
                unit.TargetX = (byte)unit.TargetPointer.MapX;
                unit.TargetY = (byte)unit.TargetPointer.MapY;
                unit.RoutePointIndex = 20;
            }
            var next = new Point();
            if (!RouteProc.w_PlanRoute(unit))
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
                return;
            }
            if (!RouteProc.w_DirectionFromRoute(unit, next))
            {
                // The next cell is taken: next to the goal that counts as arrived, otherwise the
                // unit stands for a moment and plans again.
                if (w_IsArrived(unit, 1))
                {
                    w_Arrive(unit);
                    return;
                }
                unit.RoutePointIndex = 20;
                SpritesAnimation.w_SetupObjectSpeed(unit, e_Action.e_Action_Stop);
                return;
            }
            MapProc.w_RemoveObjectFromMap(unit);
            unit.MapX = next.X;
            unit.MapY = next.Y;
            MapProc.w_PutObjectToMap(unit);
            VisibilityProc.sub_2E9C4(unit.MapX, unit.MapY, unit.PlayerId);
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Stop);
        }

        /// <summary>
        /// In reach of the target object or cell for the action that follows, or, for a plain
        /// move, next to the target object or at the target cell; slack widens the reach.
        /// </summary>
        private static bool w_IsArrived(s_Unit unit, int slack)
        {
            var cell = new Point(unit.MapX, unit.MapY);
            if (unit.ActionToDo != e_Action.e_Action_Stop && unit.ActionToDo != e_Action.e_Action_Wait && slack == 0)
            {
                return unit.w_IsTargetInRange2();
            }
            if (unit.TargetPointer == null)
            {
                return Math.Max(Math.Abs(unit.MapX - unit.TargetX), Math.Abs(unit.MapY - unit.TargetY)) <= slack;
            }
            return AiProc.w_GetDistance(cell, unit.TargetPointer) <= 1 + slack;
        }

        private static void w_Arrive(s_Unit unit)
        {
            e_Action next = unit.ActionToDo;
            unit.w_SetActionToDo2(next == e_Action.e_Action_Move ? e_Action.e_Action_Stop : next, unit.ActionToDo2);
        }
    }
}
