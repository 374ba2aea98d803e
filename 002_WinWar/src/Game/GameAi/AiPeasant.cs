/*
 * Scans the whole object pool for the nearest mine with at least one trip's gold left and, when
 * the unit's player has a town hall, counts the unit as mining and plans a harvest there.
 */
using WinWar.Core;

namespace WinWar.Game.GameAi
{
    /// <summary>
    /// A computer player's idle worker goes to mine gold at the nearest mine with gold left.
    /// </summary>
    internal class AiPeasant
    {
        internal static void w_Ai_Peasant(s_Unit unit)
        {
            s_Object mine = null;
            int nearest = int.MaxValue;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                // Skips inactive objects, types other than 50, and mines below one trip's gold.
                if (obj.Type != 50 || (obj.Flags & ObjectFlags.Inactive207) != 0 || ((s_Structure)obj).GoldAmount < GameActions.ActionHarvest.GOLD_PER_TRIP)
                {
                    continue;
                }
                int distance = AiProc.w_GetDistance(new Point(unit.MapX, unit.MapY), obj);
                // Strict comparison keeps the earliest pool slot among equally near mines.
                if (distance < nearest)
                {
                    nearest = distance;
                    mine = obj;
                }
            }
            if (mine == null || GameProc.V_TOWN_HALL_PTR[unit.PlayerId] == null)
            {
                return;
            }
            LevelProc.V_COUNTERS.PeasantsMining[unit.PlayerId]++;
            ActionProc.w_PerformActionPlan(unit, mine.MapY, mine, mine.MapX, e_Action.e_Action_Harvest);
        }
    }
}
