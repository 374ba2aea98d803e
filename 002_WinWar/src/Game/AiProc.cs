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
        /// the unit has been attacked, within sight, and plans the action on it; false when there
        /// is none.
        /// </summary>
        internal static bool w_FindAiTarget(s_Unit unit, bool inSight, e_Action action)
        {
            int reach = Math.Max(1, (int)ObjectStats.V_RANGE[unit.Type]);
            if (inSight && unit.ResponseTarget != null)
            {
                reach = Math.Max(SIGHT, reach);
            }
            var from = new Point(unit.MapX, unit.MapY);
            s_Object target = null;
            int nearest = reach + 1;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Lenght; i++)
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

        internal static void w_Ai_MeleeUnit(s_Unit unit)
        {
            throw new NotImplementedException();
        }

        internal static void sub_11990(s_Structure building)
        {
            throw new NotImplementedException();
        }
    }
}
