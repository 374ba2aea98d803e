/*
 * A building site with its worker inside grows toward full health each step; once w_DoBuilding
 * reports it done, the site is marked produced, scored and refreshed, and the worker inside is let
 * out.
 */
using System;
using WinWar.Core;

namespace WinWar.Game.GameActions
{
    /// <summary>
    /// A building site while its worker is inside: it grows step by step to full health, then
    /// counts as built and the worker comes out.
    /// </summary>
    internal class ActionBuildInside : AnimationErrorAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var site = (s_Structure)obj;
            if (!this.w_DoBuilding(site, 2))
            {
                // Health follows the progress, multiplied before dividing and kept at least 1:
                // with a maximum of 400 and 5 of 20 steps done, 400 * 5 / 20 = 100.
                site.Health = Math.Max(1, ObjectStats.V_HEALTH_MAX[site.Type] * site.TrainingTimeCur / site.TrainingTimeMax);
                return false;
            }
            site.Flags |= ObjectFlags.AlreadyProduced;
            site.Health = ObjectStats.V_HEALTH_MAX[site.Type];
            site.field_4E = 0;
            ScoreProc.w_BuildingCreated(site, 1);
            site.w_RefreshObjectType();
            LeftBarProc.V_REFRESH_LEFTBAR = true;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                // Only a unit inside whose target is this site, and that gets out, is set to stop.
                if (LevelProc.V_OBJECTS_PTR[i] is s_Unit builder && (builder.Flags & ObjectFlags.IsInside) != 0 && builder.TargetPointer == site
                    && builder.w_LeaveBuilding(site))
                {
                    builder.w_SetActionToDo(e_Action.e_Action_Stop);
                }
            }
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            throw new NotSupportedException();
        }
    }
}
