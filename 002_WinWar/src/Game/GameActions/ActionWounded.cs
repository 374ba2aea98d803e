/*
 * Decides each tick whether a badly wounded object stays put or changes sides. At 5 health or less
 * it waits unless an active player-0 object is in its 3x3 area. Otherwise it is handed to player
 * 0, registered again as a new object and stopped.
 */
using System;
using WinWar.Game.ActionMenus;
using WinWar.Game.BulletActions;
using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionWounded : GameActionBase
    {
        internal override void AnimateAction(s_Object obj)
        {
            throw new NotSupportedException();
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            if (obj.Health <= 5 && !this.w_TryTakeControl(obj))
            {
                // Types 15 and 16 keep their facing while waiting. Other types turn now and then.
                if (obj.Type != 16 &&
                    obj.Type != 15)
                {
                    this.w_RandomizeDirection(obj);
                }

                return true;
            }

            // Types 2 and 3 (given peasant AI in ActionStop) leave the attack bookkeeping alone.
            // For all other types, every FreeAttackPositions entry is reset to 0x7fff and
            // AttackWaitTime is set to 1.
            if (obj.Type != 2 &&
                obj.Type != 3)
            {
                for (int i = 0; i < 5; i++)
                {
                    LevelProc.V_COUNTERS.FreeAttackPositions[i] = 0x7fff;
                    LevelProc.V_COUNTERS.AttackWaitTime = 1;
                }
            }

            ActionProc.sub_13C84(obj);
            // Type 16 is turned into type 8 as it changes owner. w_RefreshObjectType runs last,
            // after the new type and owner are set.
            if (obj.Type == 16)
            {
                obj.Type = 8;
            }

            obj.PlayerId = 0;
            GameProc.w_AddNewObject(obj);
            LevelProc.V_LEVEL_DATA.Heap.w_EnablePaletteAnimation(0);
            LevelProc.V_LEVEL_DATA.EnabledAnimations |= 1;
            obj.w_SetActionToDo(e_Action.e_Action_Stop);
            obj.w_RefreshObjectType();
            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Scans the 3x3 block of cells centred on the object, skipping cells outside the 64x64
        /// map. It returns true on the first object there that is owned by player 0 and lacks
        /// Inactive207. The centre cell is included.
        /// </summary>
        private bool w_TryTakeControl(s_Object obj)
        {
            for (int i = obj.MapY - 1; i <= obj.MapY + 1; i++)
            {
                for (int j = obj.MapX - 1; j <= obj.MapX + 1; j++)
                {
                    if (j < 0 || j >= 64 || i < 0 || i >= 64)
                    {
                        continue;
                    }
                    var target = LevelProc.V_OBJECT_MAP_PTR[j, i];
                    if (target == null || (target.Flags & ObjectFlags.Inactive207) != 0 || target.PlayerId != 0)
                    {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
