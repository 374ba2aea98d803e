/*
 * Drives the left bar the way a player would. Press sends a hot key through sub_29354, and Place
 * clicks a map cell; both then run the network step and redraw the bar. Select, Order and
 * RunCycles come from OrderTests. Each test loads campaign level 0, issues commands for player 0,
 * and checks the shared static state: map tiles, logic map, gold and lumber, unit counters and
 * object fields.
 */
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.Game;
using WinWar.Game.GameObjects;
using Xunit;
using static WinWar.Tests.OrderTests;

namespace WinWar.Tests
{
    /// <summary>
    /// The left bar's worker orders, advanced structures, training, research and spells, pressed
    /// by their hot keys.
    /// </summary>
    public class CommandMenuTests
    {
        /// <summary>
        /// Returns whether the bar took the key; it is false when the button is not offered.
        /// Running the network step and redrawing the bar after each key lets the next Press or
        /// assert see the state that the command left.
        /// </summary>
        private static bool Press(byte hotkey)
        {
            bool pressed = LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = hotkey });
            LevelTests._netProc.w_ProcessNetwork();
            LevelTests._leftBar.w_ShowLeftBar();
            return pressed;
        }

        /// <summary>
        /// Makes a player-0 object of the given type at a cell, converting the cell to pixels at 16
        /// per cell. V_IS_LEVEL_LOADING is true only around the creation call.
        /// </summary>
        private static s_Object Create(int x, int y, byte type)
        {
            LevelProc.V_IS_LEVEL_LOADING = true;
            s_Object obj = ObjectsContainer.w_CreateUnit(x * 16, y * 16, type, 0);
            LevelProc.V_IS_LEVEL_LOADING = false;
            return obj;
        }

        [Fact]
        public void AWorkerRepairsADamagedFarmForGoldAndLumber()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object farm = LevelProc.V_OBJECT_MAP_PTR[2, 6];
            // Here a repair of 40 lost health costs 5 gold and 5 lumber, as the asserts show. The
            // 600 cycles give the worker time to reach the farm and finish.
            farm.Health -= 40;
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0], lumber = LevelProc.V_LEVEL_DATA.V_LUMBER[0];
            Select(LevelProc.V_OBJECT_MAP_PTR[6, 3]);

            Order(0x13, 2, 6);
            RunCycles(600);

            Assert.Equal(ObjectStats.V_HEALTH_MAX[32], farm.Health);
            Assert.Equal(gold - 5, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.Equal(lumber - 5, LevelProc.V_LEVEL_DATA.V_LUMBER[0]);

            // Without lumber the repair stops with the code's message.
            farm.Health -= 40;
            // With no lumber, the farm ends still 40 below its maximum, so the repair makes no
            // progress before it stops.
            LevelProc.V_LEVEL_DATA.V_LUMBER[0] = 0;
            Order(0x13, 2, 6);
            RunCycles(600);
            Assert.Equal(ObjectStats.V_HEALTH_MAX[32] - 40, farm.Health);
            Assert.Equal("Need lumber to finish repairs", MapFrameProc.V_MAIN_MAP_MSG);
        }

        [Fact]
        public void AWorkerCutsLumberReturnsItAndGoesBackToTheForest()
        {
            LevelTests.LoadCampaignLevel(0);
            var peasant = (s_Unit)LevelProc.V_OBJECT_MAP_PTR[6, 4];
            uint lumber = LevelProc.V_LEVEL_DATA.V_LUMBER[0];
            Select(peasant);

            Order(0x23, 1, 8);
            // Waits up to 2000 cycles for ResourcesFlag_old to leave 0. The assert then expects 32
            // while the peasant carries the cut lumber.
            for (int cycle = 0; cycle < 2000 && peasant.ResourcesFlag_old == 0; cycle++)
            {
                RunCycles(1);
            }
            Assert.Equal(32, peasant.ResourcesFlag_old);
            // Carrying, the harvest button is the return button.
            Select(peasant);
            Assert.True(Press(0x23));
            // The return order targets player 0's town hall. Once 100 lumber is delivered and
            // counted as cropped, the peasant moves back to the forest cell (1, 8) it was sent to.
            Assert.Same(GameProc.V_TOWN_HALL_PTR[0], peasant.TargetPointer);
            for (int cycle = 0; cycle < 2000 && LevelProc.V_LEVEL_DATA.V_LUMBER[0] == lumber; cycle++)
            {
                RunCycles(1);
            }

            Assert.Equal(lumber + 100, LevelProc.V_LEVEL_DATA.V_LUMBER[0]);
            Assert.Equal(100u, LevelProc.V_COUNTERS.V_TOTAL_LUMBER_CROPPED[0]);
            Assert.Equal(e_Action.e_Action_Move, peasant.CurrentAction);
            Assert.Equal((1, 8), (peasant.TargetX, peasant.TargetY));
        }

        private static void Place(int x, int y)
        {
            // Turns a cell into a click point. The offsets are 72 across and 12 down, each cell is
            // 16 pixels, and 4 more lands inside the cell; cell (6, 6) is clicked at (172, 112).
            MapControl.V_LEFT_CLICK_PROC_TMP(new s_SysEvent { MouseX = (ushort)(72 + x * 16 + 4), MouseY = (ushort)(12 + y * 16 + 4) });
            LevelTests._netProc.w_ProcessNetwork();
            LevelTests._leftBar.w_ShowLeftBar();
        }

        [Fact]
        public void AWorkerBuildsAnAdvancedStructure()
        {
            LevelTests.LoadCampaignLevel(0);
            uint lumber = LevelProc.V_LEVEL_DATA.V_LUMBER[0];
            Select(LevelProc.V_OBJECT_MAP_PTR[6, 3]);

            // Two presses pick the structure, and the click places it at (6, 6). The lumber taken
            // is ten times V_LUMBER_COST[38], the entry for type 38.
            Assert.True(Press(0x1E));
            Assert.True(Press(0x14));
            Place(6, 6);
            s_Object tower = LevelProc.V_OBJECT_MAP_PTR[6, 6];
            Assert.Equal(38, tower.Type);
            Assert.Equal(lumber - BuildingProc.V_LUMBER_COST[38] * 10u, LevelProc.V_LEVEL_DATA.V_LUMBER[0]);
            RunCycles(400);
            // The test takes the AlreadyProduced flag and a tower count of 1 for player 0, after
            // 400 cycles, as the finished building.
            Assert.NotEqual(0, (int)(tower.Flags & ObjectFlags.AlreadyProduced));
            Assert.Equal(1, GameProc.V_TOWER_CNT[0]);
        }

        [Fact]
        public void ARoadShowsAndAWallIsBuiltByTheTownHallThenBrokenToRubble()
        {
            LevelTests.LoadCampaignLevel(0);
            Select(LevelProc.V_OBJECT_MAP_PTR[6, 3]);
            Assert.True(Press(0x30));
            Assert.True(Press(0x13));
            Place(10, 5);
            // Placing the road writes V_ROAD_TILE straight into the map tiles, with no build time.
            Assert.Equal(RoadEntity.V_ROAD_TILE, LevelProc.V_MAP_TILES[10, 5]);
            Assert.True(Press(0x01));

            // The town hall builds the wall on the cell it keeps; cancelled, three quarters of the
            // cost come back and the cell is free.
            s_Object townHall = GameProc.V_TOWN_HALL_PTR[0];
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            Select(townHall);
            Assert.True(Press(0x11));
            Place(8, 7);
            // While it is being built, the cell carries the BuildingWall mark in the logic map.
            // With three quarters refunded on cancelling, the net loss of 25 gold means a wall
            // costs 100 gold.
            Assert.True(LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(8, 7, LogicTypes.BuildingWall));
            Assert.True(Press(0x01));
            RunCycles(10);
            Assert.Equal(gold - 25, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.False(LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(8, 7, LogicTypes.Wall));
            Assert.True(Press(0x11));
            Place(8, 7);
            RunCycles(300);
            Assert.Equal(e_Action.e_Action_Stop, townHall.CurrentAction);
            // The finished wall's tile is word_5A442 with 20 in the bits from 11 up. After the
            // footman's strikes, the low 11 bits hold word_5A442 + 2 and the Wall mark is gone.
            Assert.Equal(MapResources.word_5A442 | 20 << 11, LevelProc.V_MAP_TILES[8, 7]);
            Assert.True(LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(8, 7, LogicTypes.YourWall));

            // Struck to rubble, the cell lets units through.
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 4];
            Select(footman);
            Order(0x1E, 8, 7);
            RunCycles(600);
            Assert.False(LevelProc.V_LOGIC_MAP_PTR.CheckMapPoint2(8, 7, LogicTypes.Wall));
            Assert.Equal(MapResources.word_5A442 + 2, LevelProc.V_MAP_TILES[8, 7] & 0x7FF);
            // The footman's next order takes it onto the rubble cell, which the object map at (8,
            // 7) then holds.
            Order(0x32, 8, 7);
            RunCycles(100);
            Assert.Same(footman, LevelProc.V_OBJECT_MAP_PTR[8, 7]);
        }

        [Fact]
        public void AChurchTrainsAClericAndResearchesASpell()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object church = Create(12, 6, 36);
            // The church is made directly by Create, not built. Training raises player 0's magic
            // unit count by one within 300 cycles.
            int casters = GameProc.V_MAGIC_UNIT_CNT[0];
            Select(church);

            Assert.True(Press(0x26));
            RunCycles(300);
            Assert.Equal(casters + 1, GameProc.V_MAGIC_UNIT_CNT[0]);

            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            Assert.True(Press(0x23));
            // While it researches, the other buttons are hidden.
            Assert.False(Press(0x26));
            RunCycles(300);
            // The research costs 500 gold and sets V_MAGIC_11[0] to 1.
            Assert.Equal(gold - 500, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.Equal(1, LevelProc.V_LEVEL_DATA.V_MAGIC_11[0]);
        }

        [Fact]
        public void AClericHealsAndANecrolyteRaisesTheDead()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            footman.Health -= 20;
            s_Object cleric = Create(9, 7, 12);
            // Healing the 20 lost health takes mana from 100 to 40, so it costs 60, which is 3 per
            // point of health here.
            cleric.Mana = 100;
            Select(cleric);

            Order(0x23, 7, 3);
            RunCycles(100);
            Assert.Equal(ObjectStats.V_HEALTH_MAX[0], footman.Health);
            Assert.Equal(40, cleric.Mana);
            // The left bar draws the mana that is left.
            LevelTests._leftBar.w_ShowLeftBar();
            Assert.Equal(40, WinWar.Game.ActionMenus.ActionMenuProc.word_5A260[0]);

            // Destroying the footman at (7, 3) leaves what the necrolyte raises there. The raise
            // takes its mana from 200 to 130, and the new object on that cell has type 26.
            LevelTests._actionProc.w_DestroyObject(footman);
            s_Object necrolyte = Create(9, 4, 13);
            necrolyte.Mana = 200;
            int units = GameProc.V_UNITS_CNT[0];
            Select(necrolyte);
            Assert.True(Press(0x13));
            RunCycles(30);

            // One corpse makes one skeleton.
            Assert.Equal(units + 1, GameProc.V_UNITS_CNT[0]);
            Assert.Equal(26, LevelProc.V_OBJECT_MAP_PTR[7, 3].Type);
            Assert.Equal(130, necrolyte.Mana);
        }
    }
}
