/*
 * Finishes or cancels an upgrade held as a byte in level data at the structure's BuildingGoal
 * address. The high bit marks a pending upgrade and the low seven bits hold the level. Completion
 * clears the mark and raises the level, and cancellation clears it and refunds three quarters of
 * the gold cost.
 */
using System;
using WinWar.Core;
using WinWar.Core.Game;

namespace WinWar.Game.GameActions
{
    internal class ActionUpgrade : GameActionBase
    {
        internal override void AnimateAction(s_Object obj)
        {
            throw new NotSupportedException();
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var structure = (s_Structure)obj;
            // Unlike ActionTrain, this returns true even while the build timer is still running.
            if (!this.w_DoBuilding(structure, 2))
            {
                return true;
            }
            int address = structure.BuildingGoal;
            byte level = LevelProc.V_LEVEL_DATA.ReadByte(address);
            // Without the pending bit there is nothing to finish. Example: 0x81 is a pending
            // upgrade at level 1.
            if ((level & 0x80) == 0)
            {
                return true;
            }

            level &= 0x7f;
            LevelProc.V_LEVEL_DATA.WriteByte(address, level);
            if ((obj.BuildingFlags & BuildingFlags.Cancel) != 0)
            {
                obj.BuildingFlags &= ~BuildingFlags.IsBuilding;
                // w_MakeUpgrade supplies the cost and may move address through the ref argument.
                // The refund is (cost*3)/4 with integer division, so a cost of 100 returns 75.
                int cost = UpgradeProc.w_MakeUpgrade(obj.PlayerId, structure.TrainingId, ref address);
                LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] += (uint)( (cost * 3) / 4);
            }
            else
            {
                LeftBarProc.V_REFRESH_LEFTBAR = true;
                level = LevelProc.V_LEVEL_DATA.ReadByte(address);
                // Reread after the pending bit was cleared, so 0x81 ends as 0x02.
                level++;
                LevelProc.V_LEVEL_DATA.WriteByte(address, level);
            }

            return true;
        }

        internal override void PlanAction(s_Object obj)
        {
            throw new NotSupportedException();
        }
    }
}
