/*
 * Shared base for game actions. Each action plans itself into queued actions, animates, and
 * executes once per tick. Helpers cover the common target and range check, random idle turning,
 * spell effects, and the timed progress used by training and upgrades.
 */
using WinWar.Game.ActionMenus;
using WinWar.Core;
using WinWar.Game.GameAi;
using WinWar.Core.Game;
using WinWar.Game.GameObjects;
using WinWar.Game.BulletActions;
using WinWar.Game.Enums;
using static WinWar.Game.ActionProc;

namespace WinWar.Game.GameActions
{
    internal abstract class GameActionBase
    {
        internal ActionProc ActionProc;
        
        /// <summary>
        /// PlanAction turns a command into queued actions. ExecuteAction runs a tick, where
        /// ActionTrain reads false as still in progress. AnimateAction applies the animation-timed
        /// effect.
        /// </summary>
        internal abstract void PlanAction(s_Object obj);
        internal abstract void AnimateAction(s_Object obj);
        internal abstract bool ExecuteAction(s_Object obj, int arg);

        /// <summary>
        /// Returns true when the caller must skip its own work this tick because the action was
        /// replaced or handled. The target counts as lost when it is null, when it carries
        /// Super_20F, or when the acting unit itself is invisible. A lost target moves on to the
        /// next queued action, or to Stop. If the action uses U4 and w_FindAiTarget finds
        /// something, the result is true. Otherwise, with checkRange on and the target out of
        /// range, the unit is replanned toward it, or stopped when action is 0.
        /// </summary>
        protected bool sub_2EEFC(s_Unit obj, e_Action action, bool checkRange)
        {
            bool targetLost = false;
            if (obj.TargetPointer == null || ((obj.TargetPointer.Flags & ObjectFlags.Super_20F) != 0))
            {
                targetLost = true;
            }
            else
            {
                targetLost = obj.InvisibleCounter != 0;
            }

            if (targetLost)
            {
                if (!obj.w_Obj_GetNextAction(false))
                {
                    obj.w_SetActionToDo(e_Action.e_Action_Stop);
                }
                return true;
            }

            if (((ActionProc.byte_55264[(int)obj.CurrentAction] & e_AiAction.U4) == 0 &&
                 !((ActionProc.byte_55264[(int)obj.ActionToDo2] & e_AiAction.U4) != 0)) ||
                 !AiProc.w_FindAiTarget(obj, false, action))
            {
                // With range checking off, any target still present is good enough.
                if (!checkRange)
                {
                    return false;
                }

                if (obj.w_IsTargetInRange2())
                {
                    return false;
                }
                if (action == 0)
                {
                    obj.w_SetActionToDo(e_Action.e_Action_Stop);
                }
                else
                {
                    w_PerformActionPlan(obj, 0, obj.TargetPointer, 0, action);
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Turns an object by one of 8 directions now and then. A random byte of 0 turns it one
        /// step down, wrapping 0 to 7. A value from 1 to 3 turns it one step up, wrapping 7 to 0.
        /// Anything else leaves it unchanged.
        /// </summary>
        protected void w_RandomizeDirection(s_Object obj)
        {
            int random = GameProc.w_Random(27) & 0xff;
            if (random == 0)
            {
                obj.Direction = (byte)((obj.Direction - 1) & 7);
            }
            else if (random <= 3)
            {
                obj.Direction = (byte)((obj.Direction + 1) & 7);
            }
        }

        /// <summary>
        /// Draws the effect centred horizontally on the sprite and 4 pixels above its vertical
        /// middle. A 32x32 sprite at (100,200) gets the effect at (116,212).
        /// </summary>
        protected static void w_MakeSpellEffect(s_Object obj, e_Bullets effect)
        {
            Point sprite = ObjectStats.V_PIXEL_SIZE[obj.Type];
            short posY = (short)(obj.PosY + sprite.Y / 2 - 4);
            BulletsProc.w_ShowEffect((short)(obj.PosX + sprite.X / 2), posY, effect);
        }

        /// <summary>
        /// Returns true when the job is cancelled or finished, and false while it runs.
        /// BuildingTimer counts down, and each time it reaches 0 it is reloaded with timer and
        /// TrainingTimeCur goes up by one. The HurryUpGuys cheat skips the countdown, so every call
        /// advances the job. The job ends on the call after TrainingTimeCur has passed
        /// TrainingTimeMax.
        /// </summary>
        protected bool w_DoBuilding(s_Structure obj, byte timer)
        {
            obj.sub_10D34();
            if ((obj.BuildingFlags & BuildingFlags.Cancel) != 0)
            {
                LeftBarProc.V_REFRESH_LEFTBAR = true;
                obj.BuildingFlags &= ~BuildingFlags.Energized;
                obj.w_SetActionToDo(e_Action.e_Action_Stop);
                return true;
            }

            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_HurryUpGuys) == 0)
            {
                obj.BuildingTimer--;
                if (obj.BuildingTimer != 0)
                {
                    return false;
                }
            }

            if (obj.TrainingTimeCur > obj.TrainingTimeMax)
            {
                obj.BuildProgress = 0;
                obj.TrainingTimeCur = 0;
                obj.BuildingFlags &= ~BuildingFlags.Energized;
                obj.w_SetActionToDo(e_Action.e_Action_Stop);
            }
            else
            {
                // The equal case sets 0xff directly, which also keeps a TrainingTimeMax of 0 from
                // dividing by zero.
                if (obj.TrainingTimeCur == obj.TrainingTimeMax)
                {
                    obj.BuildProgress = 0xff;
                }
                else
                {
                    // Progress is scaled to 0 to 255. Example: 30 of 120 gives 30*255/120 = 63.
                    obj.BuildProgress = (byte)(obj.TrainingTimeCur * 0xff / obj.TrainingTimeMax);
                }
                obj.BuildingTimer = timer;
                obj.TrainingTimeCur++;
                return false;
            }
            return true;
        }
    }
}
