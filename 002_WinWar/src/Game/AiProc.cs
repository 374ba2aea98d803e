using System;
using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// What idle units and the computer players do.
    /// </summary>
    internal class AiProc
    {
        internal static BuildingFlags[] word_51DE6 = new BuildingFlags[2];
        internal static byte[] byte_511E0 = new byte[2];

        private const int SIGHT = 4;

        /// <summary>
        /// The game cycles between two attacks of a computer player.
        /// </summary>
        private const uint ATTACK_WAIT = 1500;

        /// <summary>
        /// The distance in cells from the point to the nearest cell of the object.
        /// </summary>
        internal static int w_GetDistance(Point point, s_Object obj)
        {
            Point size = ObjectStats.V_SIZE[obj.Type];
            int dx = Math.Max(0, Math.Max(obj.MapX - point.X, point.X - (obj.MapX + size.X - 1)));
            int dy = Math.Max(0, Math.Max(obj.MapY - point.Y, point.Y - (obj.MapY + size.Y - 1)));
            return Math.Max(dx, dy);
        }

        /// <summary>
        /// Looks for the nearest enemy of the unit within its range, or, when inSight is set and
        /// the unit has been attacked or is a computer player's, within sight, and plans the
        /// action on it; false when there is none.
        /// </summary>
        internal static bool w_FindAiTarget(s_Unit unit, bool inSight, e_Action action)
        {
            int reach = Math.Max(1, (int)ObjectStats.V_RANGE[unit.Type]);
            if (inSight && (unit.ResponseTarget != null || LevelProc.V_LEVEL_DATA.V_AI_TYPE[unit.PlayerId] == 1))
            {
                reach = Math.Max(SIGHT, reach);
            }
            var from = new Point(unit.MapX, unit.MapY);
            s_Object target = null;
            int nearest = reach + 1;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & (ObjectFlags.Inactive207 | ObjectFlags.IsInside)) != 0 || obj.InvisibleCounter != 0
                    || RouteProc.V_ALLIANCES[unit.PlayerId][obj.PlayerId] == 0)
                {
                    continue;
                }
                int distance = w_GetDistance(from, obj);
                if (distance < nearest)
                {
                    nearest = distance;
                    target = obj;
                }
            }
            if (target == null)
            {
                return false;
            }
            ActionProc.w_PerformActionPlan(unit, target.MapY, target, target.MapX, action);
            return true;
        }

        /// <summary>
        /// A computer player's idle fighter attacks an enemy in sight; otherwise, once the game
        /// cycles reach the attack time, every idle fighter of the player is sent at the nearest
        /// object of the other side, and the next attack time is set.
        /// </summary>
        internal static void w_Ai_MeleeUnit(s_Unit unit)
        {
            if (w_FindAiTarget(unit, true, e_Action.e_Action_Attack1))
            {
                return;
            }
            if (LevelProc.V_COUNTERS.GameCycles < LevelProc.V_COUNTERS.AttackWaitTime)
            {
                return;
            }
            // In the 16 bits of the cycle count, so the time is reached again after the count
            // wraps.
            LevelProc.V_COUNTERS.AttackWaitTime = (ushort)(LevelProc.V_COUNTERS.GameCycles + ATTACK_WAIT);
            s_Object target = null;
            int nearest = int.MaxValue;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & (ObjectFlags.Inactive207 | ObjectFlags.IsInside)) == 0 && RouteProc.V_ALLIANCES[unit.PlayerId][obj.PlayerId] != 0)
                {
                    int distance = w_GetDistance(new Point(unit.MapX, unit.MapY), obj);
                    if (distance < nearest)
                    {
                        nearest = distance;
                        target = obj;
                    }
                }
            }
            if (target == null)
            {
                return;
            }
            LevelProc.V_COUNTERS.GlobalTargetX = target.MapX;
            LevelProc.V_COUNTERS.GlobalTargetY = target.MapY;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0 && obj.PlayerId == unit.PlayerId && obj.Type < ObjectTypes.Mud && obj.Type != 2 && obj.Type != 3
                    && obj.CurrentAction == e_Action.e_Action_Stop)
                {
                    obj.PlannedAction.Target = target;
                    obj.PlannedAction.Flag = GameObjects.PlannedActionFlagsEnum.PlanAttack;
                }
            }
        }

        /// <summary>
        /// A computer player's structure, on its timer: a town hall trains a worker while the
        /// player has fewer than four, barracks train a fighter of the structure's race, a
        /// blacksmith researches weapons. Nothing starts that the player cannot pay for.
        /// </summary>
        internal static void sub_11990(s_Structure building)
        {
            building.AiTimer = 0;
            int race = building.Type & 1;
            switch (building.Type & ~1)
            {
                case 40:
                    if (GameProc.V_PEASANT_CNT[building.PlayerId] < 4)
                    {
                        BuildingProc.w_StartBuilding(building, 2 + race);
                    }
                    break;
                case 34:
                    BuildingProc.w_StartBuilding(building, race);
                    break;
                case 46:
                    UpgradeProc.w_StartUpgrading(building, 0);
                    break;
            }
        }
    }
}
