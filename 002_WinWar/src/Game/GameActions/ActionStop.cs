/*
 * Runs each tick for an idle object: first idle AI, then either a planned attack or an occasional
 * turn. Idle AI depends on object type and on whether the owning player has AI type 1.
 */
using WinWar.Game.GameAi;
using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionStop : AnimationErrorAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            this.w_ProcessIdleAi(obj);
            // A target or flag left in PlannedAction hands the object to AiAttack. Otherwise,
            // waiting objects of type 31 or below, except types 4 and 5, may turn slightly.
            if (obj.PlannedAction.Target != null || obj.PlannedAction.Flag != 0)
            {
                AiAttack.sub_298A0(obj);
            }
            else if (obj.ActionToDo == e_Action.e_Action_Wait && obj.Type <= 31 && obj.Type != 4 && obj.Type != 5)
            {
                this.w_RandomizeDirection(obj);
            }
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            obj.w_SetActionToDo(e_Action.e_Action_Stop);
        }

        private int[] V_WORD_TABLE = new int[]{257, 1};

        /// <summary>
        /// Types 2 and 3 get peasant AI, and produced buildings get timed AI, both only for
        /// AI-type-1 players. Other units get full AI for those players. For other players, visible
        /// units automatically look for a target. Types 16 to 18 get no AI here.
        /// </summary>
        private void w_ProcessIdleAi(s_Object obj)
        {
            bool isAiPlayer = LevelProc.V_LEVEL_DATA.V_AI_TYPE[obj.PlayerId] == 1;
            if (obj.sub_10D34())
            {
                return;
            }
            if (obj.Type == 2 || obj.Type == 3)
            {
                if (!isAiPlayer)
                {
                    return;
                }
                AiPeasant.w_Ai_Peasant((s_Unit)obj);
            }
            else if (obj.Type >= ObjectTypes.Mud && obj.Type <= 50)
            {
                if (!isAiPlayer)
                {
                    return;
                }
                if (!obj.Flags.HasFlag(ObjectFlags.AlreadyProduced))
                {
                    return;
                }
                var building = (s_Structure)obj;
                // AiTimer counts down as a per-building delay. At 0 it is loaded from AiTimings
                // indexed by Type minus 32, then it drops by one per tick. At 1, sub_11990 runs,
                // and the timer is left at 1 here. Example: a load of 5 goes 4, 3, 2, 1, and only
                // then does the AI run.
                if (obj.AiTimer == 1)
                {
                    AiProc.sub_11990(building);
                }
                else if (obj.AiTimer == 0)
                {
                    obj.AiTimer = LevelProc.V_LEVEL_DATA.AiTimings[building.Type - 32];
                }
                else
                {
                    obj.AiTimer -= 1;
                }
            }
            else if (obj.Type != 16 && obj.Type != 17 && obj.Type != 18)
            {
                var unit = (s_Unit)obj;
                if (isAiPlayer)
                {
                    if (obj.Type >= 10 && obj.Type <= 14)
                    {
                        AiMagic.w_Ai_MagicUnit(unit);
                    }
                    else if (unit.InvisibleCounter == 0)
                    {
                        AiProc.w_Ai_MeleeUnit(unit);
                    }
                }
                else if (obj.InvisibleCounter == 0)
                {
                    AiProc.w_FindAiTarget(unit, true, e_Action.e_Action_sub_20FAC);
                }
            }
        }
    }
}
