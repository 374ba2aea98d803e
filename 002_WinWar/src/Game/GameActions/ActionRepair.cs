/*
 * Repairs the target structure a few health points per tick, paying one lumber and one gold per
 * charged tick. It stops when the structure is full or the player cannot pay.
 */
using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.GameAi;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionRepair : AnimationSkipAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var unit = (s_Unit)obj;
            // A true result from either check means the unit's action was already handled or
            // replaced, so repair does nothing this tick.
            if (unit.sub_10D34())
            {
                return true;
            }
            if (this.sub_2EEFC(unit, e_Action.e_Action_Repair, true))
            {
                return true;
            }
            var target = (s_Structure)((s_Unit)obj).TargetPointer;
            // A structure not yet produced and with field_4E at 0 is not repaired. The unit goes
            // to sub_1CD50 instead.
            if (!target.Flags.HasFlag(ObjectFlags.AlreadyProduced) && target.field_4E == 0)
            {
                unit.sub_1CD50();
                return true;
            }
            if (target.Health == ObjectStats.V_HEALTH_MAX[target.Type])
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
                return true;
            }
            // At least one of each resource is required before anything is added.
            if (LevelProc.V_LEVEL_DATA.V_LUMBER[obj.PlayerId] >= 1u && LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] >= 1u)
            {
                obj.Direction = unit.w_DirectionToTarget();
                // Adds 8 health, clamped to the type's maximum. For example, 95 of 100 becomes 103
                // and then 100.
                target.Health += 8;
                if (target.Health > ObjectStats.V_HEALTH_MAX[target.Type])
                {
                    target.Health = ObjectStats.V_HEALTH_MAX[target.Type];
                }

                // BuildingTimeCur is raised and, once it reaches 1, lowered again and the player
                // charged. Starting from 0 this means every tick is charged. A negative counter
                // skips charging until it climbs back to 1.
                target.BuildingTimeCur++;
                if (target.BuildingTimeCur < 1)
                {
                    return true;
                }

                target.BuildingTimeCur -= 1;
                LevelProc.V_LEVEL_DATA.V_LUMBER[obj.PlayerId] -= 1u;
                LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] -= 1u;
                return true;
            }
            // Only player 0 gets the message. Every player's unit stops.
            if (obj.PlayerId == 0)
            {
                if (LevelProc.V_LEVEL_DATA.V_LUMBER[obj.PlayerId] < 1u)
                {
                    MapFrameProc.w_PrepareMessage("Need lumber to finish repairs", 36);
                }
                else
                {
                    MapFrameProc.w_PrepareMessage("Need gold to finish repairs", 36);
                }
            }
            obj.w_SetActionToDo(e_Action.e_Action_Stop);
            return true;
        }

        /// <summary>
        /// A target of type ObjectTypes.Mud or above gets Move followed by Repair. A missing or
        /// lower-type target only moves the unit and then waits.
        /// </summary>
        internal override void PlanAction(s_Object obj)
        {
            if (((s_Unit)obj).TargetPointer != null && ((s_Unit)obj).TargetPointer.Type >= ObjectTypes.Mud)
            {
                obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Repair);
                return;
            }
            obj.w_SetActionToDo2(e_Action.e_Action_Move, e_Action.e_Action_Wait);
        }
    }
}
