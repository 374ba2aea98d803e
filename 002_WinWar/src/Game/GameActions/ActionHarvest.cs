using WinWar.Core;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    /// <summary>
    /// A worker mines gold: it goes to the mine, stays inside for a while, comes out carrying
    /// gold and takes it back to the town hall, then goes to the mine again. Sent to a forest
    /// cell, it cuts lumber beside it the same way.
    /// </summary>
    internal class ActionHarvest : AnimationSkipAction
    {
        /// <summary>
        /// Gold taken out of the mine each trip, and the rounds of the harvest animation a
        /// worker stays inside.
        /// </summary>
        internal const int GOLD_PER_TRIP = 100;
        internal const int LUMBER_PER_TRIP = 100;
        private const byte MINING_ROUNDS = 20;

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var unit = (s_Unit)obj;
            if ((unit.Flags & ObjectFlags.IsInside) != 0)
            {
                if (--unit.MiningTimer == 0)
                {
                    w_LeaveMine(unit);
                }
                return true;
            }
            if (unit.TargetPointer == null && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(unit.TargetX, unit.TargetY, LogicTypes.Forest))
            {
                w_CutLumber(unit);
                return true;
            }
            if (this.sub_2EEFC(unit, e_Action.e_Action_Harvest, true))
            {
                return true;
            }
            var mine = (s_Structure)unit.TargetPointer;
            if (mine.GoldAmount < GOLD_PER_TRIP)
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
                return true;
            }
            mine.GoldAmount -= GOLD_PER_TRIP;
            unit.LastTarget = mine;
            unit.MiningTimer = MINING_ROUNDS;
            unit.w_EnterBuilding();
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            if (((s_Unit)obj).TargetPointer != null && ((s_Unit)obj).TargetPointer.Type == 50)
            {
                obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Harvest);
                return;
            }
            if (((s_Unit)obj).TargetPointer == null && LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(obj.TargetX, obj.TargetY, LogicTypes.Forest))
            {
                ((s_Unit)obj).MiningTimer = MINING_ROUNDS;
                obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Harvest);
                return;
            }
            obj.w_SetActionToDo(e_Action.e_Action_Stop);
        }

        /// <summary>
        /// Beside the forest cell the worker cuts for a while, then carries the lumber home; the
        /// cell is kept in BuildingX, BuildingY for the way back.
        /// </summary>
        private static void w_CutLumber(s_Unit unit)
        {
            if (!unit.w_IsTargetInRange2())
            {
                ActionProc.w_PerformActionPlan(unit, unit.TargetY, null, unit.TargetX, e_Action.e_Action_Harvest);
                return;
            }
            unit.Direction = unit.w_DirectionToTarget();
            if (--unit.MiningTimer != 0)
            {
                return;
            }
            unit.BuildingX = unit.TargetX;
            unit.BuildingY = unit.TargetY;
            unit.LastTarget = null;
            unit.ResourcesFlag_old = 32;
            w_GoHome(unit);
        }

        /// <summary>
        /// Out beside the mine, carrying gold, and off to the town hall.
        /// </summary>
        private static void w_LeaveMine(s_Unit unit)
        {
            if (!unit.w_LeaveBuilding(unit.LastTarget))
            {
                // No free cell: the worker stays inside another round.
                unit.MiningTimer = 1;
                return;
            }
            unit.ResourcesFlag_old = 32 | 128;
            w_GoHome(unit);
        }

        private static void w_GoHome(s_Unit unit)
        {
            s_Object townHall = GameProc.V_TOWN_HALL_PTR[unit.PlayerId];
            if (townHall != null)
            {
                ActionProc.w_PerformActionPlan(unit, 0, townHall, 0, e_Action.e_Action_Return);
            }
            else
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
            }
        }
    }
}
