/*
 * Finishes or cancels a training job once the shared build timer in w_DoBuilding completes.
 * Cancelling refunds cost*30/4 of each resource. For example, a gold cost of 40 returns 300.
 * Training id 53 goes through the wall logic instead of creating a unit. The per-player count of
 * objects in production is lowered for every other id.
 */
using System;
using WinWar.Core;
using WinWar.Game.ActionMenus;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionTrain : AnimationErrorAction
    {
        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            var structure = (s_Structure)obj;
            // Timer of 2: progress advances every second call. A false result means training is
            // still running.
            if (!this.w_DoBuilding(structure, 2))
            {
                return false;
            }
            if ((obj.BuildingFlags & BuildingFlags.Cancel) != 0)
            {
                obj.BuildingFlags &= ~BuildingFlags.IsBuilding;
                int gold = BuildingProc.V_GOLD_COST[structure.TrainingId] * 30 / 4;
                LevelProc.V_LEVEL_DATA.V_GOLD[structure.PlayerId] += (uint)gold;
                int lumber = BuildingProc.V_LUMBER_COST[structure.TrainingId] * 30 / 4;
                LevelProc.V_LEVEL_DATA.V_LUMBER[structure.PlayerId] += (uint)lumber;
                if (structure.TrainingId == 53)
                {
                    // Cancelling id 53 clears the Wall bit in the logic map cell at the building
                    // position.
                    LevelProc.V_LOGIC_MAP_PTR.ResetCell(obj.BuildingX, obj.BuildingY, ~LogicTypes.Wall);
                }
            }
            else if (obj.TrainingId == 53)
            {
                new WallEntity().V_WALL_ROAD_PLACE_PROC(obj.BuildingX, obj.BuildingY, obj.PlayerId);
            }
            else if (ObjectsContainer.w_Summon2(obj.MapX, obj.MapY, obj.TrainingId, obj.PlayerId, ObjectStats.V_SIZE[obj.Type].Clone()) == null)
            {
                if (obj.PlayerId == 0)
                {
                    MapFrameProc.w_PrepareMessage("Cannot create more units", 36);
                }
                // The player is only told about the failure when it is player 0, but
                // w_PayForBuilding is called for every player.
                BuildingProc.w_PayForBuilding(obj.PlayerId, false, obj.TrainingId);
            }
            else if (obj.PlayerId == 0)
            {
                this.w_UnitSayHello(obj);
            }
            // Runs after both cancel and completion, but not for id 53, which the training counter
            // does not cover.
            if (obj.TrainingId != 53)
            {
                LevelProc.V_COUNTERS.V_BUILDING_OBJECTS[obj.PlayerId] -= 1;
            }
            return true;
        }

        private void w_UnitSayHello(s_Object obj)
        {
            SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_Hello, null);
        }

        internal override void PlanAction(s_Object obj)
        {
            throw new NotSupportedException();
        }
    }
}
