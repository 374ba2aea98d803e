/*
 * Drives single units and structures through the inputs a player gives: a selection, a left-bar
 * button by hot key and a tap on a map cell, each followed by w_ProcessNetwork. RunCycles then
 * advances the game by processing every active object, and the tests check where objects end up,
 * what gold and mana are spent and the unit and structure counts. Loops that wait for a first hit,
 * a first gold delivery or a worker going inside stop as soon as it happens, so the asserts see
 * the state right after it, with a cycle cap so a stuck order fails rather than hangs.
 */
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.Game;
using WinWar.Game.GameObjects;
using WinWar.Game.ScreenModes;
using WinWar.Network;
using WinWar.WIP.Game;
using Xunit;

namespace WinWar.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Selects one object, runs the network step and redraws the left bar so its buttons belong
        /// to that object before a hot key is pressed.
        /// </summary>
        internal static void Select(s_Object obj)
        {
            Selection.w_SelectObjects(1, new[] { obj });
            LevelTests._netProc.w_ProcessNetwork();
            LevelTests._leftBar.w_ShowLeftBar();
        }

        /// <summary>
        /// Presses the selected unit's button by its hot key, then taps the target cell.
        /// </summary>
        internal static void Order(byte hotkey, int x, int y)
        {
            // The press must be taken and must leave target mode on; the tap goes to the middle of
            // the cell, so cell 12, 9 is 72 + 192 + 8 = 272 across and 12 + 144 + 8 = 164 down.
            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = hotkey }));
            LevelTests._netProc.w_ProcessNetwork();
            Assert.True(TargetMode.w_IsTargetMode());
            MouseProc.V_MOUSE_SCREEN_X = (ushort)(72 + x * 16 + 8);
            MouseProc.V_MOUSE_SCREEN_Y = (ushort)(12 + y * 16 + 8);
            // The mouse position is written into MouseProc first, so w_GetMouseType and the click
            // both work from that cell.
            ScrollProc.w_GetMouseType();
            TargetMode.w_TargetModeMapClick(new s_SysEvent { MouseX = MouseProc.V_MOUSE_SCREEN_X, MouseY = MouseProc.V_MOUSE_SCREEN_Y });
            LevelTests._netProc.w_ProcessNetwork();
        }

        internal static void RunCycles(int count)
        {
            // A cycle calls w_ProcessObject once on each pool object not flagged Inactive207;
            // bullets are not moved here, which is why the archer test runs w_ProcessBullets
            // itself.
            for (int cycle = 0; cycle < count; cycle++)
            {
                for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
                {
                    s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                    if ((obj.Flags & ObjectFlags.Inactive207) == 0)
                    {
                        ActionProc.w_ProcessObject(obj);
                    }
                }
            }
        }

        [Fact]
        public void AMoveOrderTakesTheUnitToTheTappedCell()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            Select(footman);

            Order(0x32, 12, 9);
            RunCycles(300);

            // After 300 cycles the footman holds cell 12, 9, its old cell is empty, its pixel
            // position is 192, 144 and it has stopped.
            Assert.Same(footman, LevelProc.V_OBJECT_MAP_PTR[12, 9]);
            Assert.Null(LevelProc.V_OBJECT_MAP_PTR[7, 3]);
            Assert.Equal(12 * 16, footman.PosX);
            Assert.Equal(9 * 16, footman.PosY);
            Assert.Equal(e_Action.e_Action_Stop, footman.CurrentAction);
        }

        [Fact]
        public void AnAttackLowersTheTargetsHealthUntilItIsDestroyed()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            s_Object enemy = ObjectsContainer.w_CreateUnit(8 * 16, 7 * 16, 1, 1);
            int enemies = GameProc.V_UNITS_CNT[1];
            Select(footman);

            Order(0x1E, 8, 7);
            // Cycles run one at a time, at most 200, until the first hit; health must then lie
            // between 1 and one below type 1's maximum, so that hit did not kill.
            for (int cycle = 0; cycle < 200 && enemy.Health == ObjectStats.V_HEALTH_MAX[1]; cycle++)
            {
                RunCycles(1);
            }
            Assert.InRange(enemy.Health, 1, ObjectStats.V_HEALTH_MAX[1] - 1);
            RunCycles(600);

            Assert.True((enemy.Flags & ObjectFlags.Inactive207) != 0);
            Assert.NotSame(enemy, LevelProc.V_OBJECT_MAP_PTR[8, 7]);
            // The destroyed enemy has left its cell and player 1's unit count is one lower.
            Assert.Equal(enemies - 1, GameProc.V_UNITS_CNT[1]);
            Assert.Equal(e_Action.e_Action_Stop, footman.CurrentAction);
        }
    
        [Fact]
        public void AUnitOrderedAtAnObjectThatWalksAwayFollowsIt()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            s_Object conjurer = LevelProc.V_OBJECT_MAP_PTR[8, 4];
            Select(footman);
            // The footman walks to 7, 8 and is ordered at the conjurer on 8, 4, which is then sent
            // to 8, 0; the loop waits, at most 600 cycles, until the conjurer is hurt.
            Order(0x32, 7, 8);
            RunCycles(300);
            Order(0x1E, 8, 4);
            Select(conjurer);
            Order(0x32, 8, 0);
            for (int cycle = 0; cycle < 600 && conjurer.Health == ObjectStats.V_HEALTH_MAX[conjurer.Type]; cycle++)
            {
                RunCycles(1);
            }

            Assert.Same(conjurer, LevelProc.V_OBJECT_MAP_PTR[8, 0]);
            Assert.InRange(conjurer.Health, 1, ObjectStats.V_HEALTH_MAX[conjurer.Type] - 1);
            // The conjurer reached 8, 0 and the footman stands one cell from it, so it followed.
            Assert.Equal(1, AiProc.w_GetDistance(new Point(footman.MapX, footman.MapY), conjurer));
        }

        [Fact]
        public void TrainingPaysAndMakesAUnitBesideTheStructure()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object townHall = LevelProc.V_OBJECT_MAP_PTR[2, 2];
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            int peasants = GameProc.V_PEASANT_CNT[0];
            Select(townHall);

            // The cost table is in tens: the press takes V_GOLD_COST[2] * 10 at once, before any
            // cycle runs.
            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x19 }));
            LevelTests._netProc.w_ProcessNetwork();
            Assert.Equal(gold - BuildingProc.V_GOLD_COST[2] * 10u, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            // While it trains, the allow check hides the button: a press does nothing.
            Assert.False(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x19 }));
            LevelTests._netProc.w_ProcessNetwork();
            Assert.Equal(gold - BuildingProc.V_GOLD_COST[2] * 10u, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            RunCycles(400);

            // After 400 cycles player 0 has one more peasant and the town hall has stopped.
            Assert.Equal(peasants + 1, GameProc.V_PEASANT_CNT[0]);
            Assert.Equal(e_Action.e_Action_Stop, townHall.CurrentAction);
        }
    
        [Fact]
        public void AWorkerMinesGoldAndBringsItToTheTownHall()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object peasant = LevelProc.V_OBJECT_MAP_PTR[6, 3];
            var mine = (s_Structure)LevelProc.V_OBJECT_MAP_PTR[10, 2];
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            int mineGold = mine.GoldAmount;
            Select(peasant);

            // The peasant is ordered at cell 11, 3 of the mine whose object is at 10, 2; the loop
            // stops at the first change in the player's gold.
            Order(0x23, 11, 3);
            for (int cycle = 0; cycle < 600 && LevelProc.V_LEVEL_DATA.V_GOLD[0] == gold; cycle++)
            {
                RunCycles(1);
            }

            // One trip moves 100 gold from the mine to the player, and the peasant is already
            // moving with the mine as its target again.
            Assert.Equal(mineGold - 100, mine.GoldAmount);
            Assert.Equal(gold + 100, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.Equal(e_Action.e_Action_Move, peasant.CurrentAction);
            Assert.Same(mine, ((s_Unit)peasant).TargetPointer);
        }
    
        /// <summary>
        /// The worker's build button, the farm button, and a tap at cell 6, 6.
        /// </summary>
        private static s_Structure PlaceFarm(s_Object worker)
        {
            // The build button, a redrawn left bar so the farm button is shown, then a click 4
            // pixels into cell 6, 6; the site is read back from that cell.
            Select(worker);
            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x30 }));
            LevelTests._leftBar.w_ShowLeftBar();
            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x21 }));
            LevelTests._netProc.w_ProcessNetwork();
            MapControl.V_LEFT_CLICK_PROC_TMP(new s_SysEvent { MouseX = 72 + 6 * 16 + 4, MouseY = 12 + 6 * 16 + 4 });
            LevelTests._netProc.w_ProcessNetwork();
            return (s_Structure)LevelProc.V_OBJECT_MAP_PTR[6, 6];
        }

        [Fact]
        public void AWorkerPlacesPaysForAndBuildsAFarm()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object peasant = LevelProc.V_OBJECT_MAP_PTR[6, 3];
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            int built = GameProc.V_STRUCTS_CNT_2[0];
            var farm = PlaceFarm(peasant);
            // A second site's placement that comes back after the first, as a second click's does
            // in a linked game, places nothing and charges nothing.
            NetProc.w_NetSendCommand6(4, 9);
            LevelTests._netProc.w_ProcessNetwork();
            Assert.Null(LevelProc.V_OBJECT_MAP_PTR[4, 9]);
            Assert.Equal(32, farm.Type);
            Assert.Equal(gold - BuildingProc.V_GOLD_COST[32] * 10u, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            // The site starts without AlreadyProduced; after 400 cycles it has the flag, type 32's
            // full health, one more built structure is counted and the peasant is no longer
            // inside.
            Assert.Equal(0, (int)(farm.Flags & ObjectFlags.AlreadyProduced));
            RunCycles(400);

            Assert.NotEqual(0, (int)(farm.Flags & ObjectFlags.AlreadyProduced));
            Assert.Equal(ObjectStats.V_HEALTH_MAX[32], farm.Health);
            Assert.Equal(built + 1, GameProc.V_STRUCTS_CNT_2[0]);
            Assert.Equal(0, (int)(peasant.Flags & ObjectFlags.IsInside));
        }
    
        [Fact]
        public void AnUpgradeIsPaidForAndRaisesItsLevelAndTheDamage()
        {
            LevelTests.LoadCampaignLevel(0);
            // The loading flag is on only while the type 46 object is made, as during the level's
            // own load, and off before the test plays.
            LevelProc.V_IS_LEVEL_LOADING = true;
            s_Object smith = ObjectsContainer.w_CreateUnit(12 * 16, 6 * 16, 46, 0);
            LevelProc.V_IS_LEVEL_LOADING = false;
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            Select(smith);

            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x11 }));
            LevelTests._netProc.w_ProcessNetwork();
            // The upgrade costs 500 at the press; after 300 cycles player 0's sword level is 1 and
            // the footman's damage stays within 6 to 12 over 50 blows.
            Assert.Equal(gold - 500, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            RunCycles(300);

            Assert.Equal(1, LevelProc.V_LEVEL_DATA.V_SWORD_LEVEL[0]);
            Assert.Equal(e_Action.e_Action_Stop, smith.CurrentAction);
            var footman = (s_Unit)LevelProc.V_OBJECT_MAP_PTR[7, 3];
            for (int blow = 0; blow < 50; blow++)
            {
                Assert.InRange(footman.w_CalculateDamage(), 6, 12);
            }
        }
    
        [Fact]
        public void ASummoningSpellSpendsManaForEachSummon()
        {
            LevelTests.LoadCampaignLevel(0);
            LevelProc.V_IS_LEVEL_LOADING = true;
            s_Object conjurer = ObjectsContainer.w_CreateUnit(9 * 16, 7 * 16, 10, 0);
            LevelProc.V_IS_LEVEL_LOADING = false;
            // From 130 mana two summons leave 10, so 120 is spent, 60 each, and player 0 has two
            // more units.
            conjurer.Mana = 130;
            int units = GameProc.V_UNITS_CNT[0];
            Select(conjurer);

            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x18 }));
            LevelTests._netProc.w_ProcessNetwork();
            RunCycles(30);

            Assert.Equal(10, conjurer.Mana);
            Assert.Equal(units + 2, GameProc.V_UNITS_CNT[0]);
            Assert.Equal(e_Action.e_Action_Stop, conjurer.CurrentAction);
        }
    
        [Fact]
        public void AnArcherShootsFromWhereItStands()
        {
            LevelTests.LoadCampaignLevel(0);
            LevelProc.V_IS_LEVEL_LOADING = true;
            // The archer at 7, 6 is ordered at the enemy on 7, 9, three cells away; an active
            // arrow must appear in the bullet pool and the archer must keep its cell.
            s_Object archer = ObjectsContainer.w_CreateUnit(7 * 16, 6 * 16, 8, 0);
            LevelProc.V_IS_LEVEL_LOADING = false;
            s_Object enemy = ObjectsContainer.w_CreateUnit(7 * 16, 9 * 16, 1, 1);
            Select(archer);

            Order(0x1E, 7, 9);
            bool arrowSeen = false;
            for (int cycle = 0; cycle < 100 && enemy.Health == ObjectStats.V_HEALTH_MAX[1]; cycle++)
            {
                RunCycles(1);
                BulletsContainer.w_ProcessBullets();
                for (int i = 0; i < BulletsContainer.V_BULLETS_PTR.Length; i++)
                {
                    arrowSeen |= BulletsContainer.V_BULLETS_PTR[i].Type == e_Bullets.e_Bullets_Arrow && BulletsContainer.V_BULLETS_PTR[i].Flags != BulletFlags.Inactive;
                }
            }

            Assert.True(arrowSeen);
            Assert.InRange(enemy.Health, 1, ObjectStats.V_HEALTH_MAX[1] - 1);
            Assert.Same(archer, LevelProc.V_OBJECT_MAP_PTR[7, 6]);
        }
    
        [Fact]
        public void AnUnbuiltSiteIsCancelledForThreeQuartersOfItsCost()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object peasant = LevelProc.V_OBJECT_MAP_PTR[6, 3];
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[0];
            var farm = PlaceFarm(peasant);
            // Waits, at most 200 cycles, until the peasant is inside, so the site is under way but
            // unfinished when cancelled.
            for (int cycle = 0; cycle < 200 && (peasant.Flags & ObjectFlags.IsInside) == 0; cycle++)
            {
                RunCycles(1);
            }
            Assert.NotEqual(0, (int)(peasant.Flags & ObjectFlags.IsInside));
            Select(farm);

            Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x01 }));
            LevelTests._netProc.w_ProcessNetwork();

            // Gold ends a quarter of the cost below the start: with a cost entry of 50 the site
            // takes 500 and 375 comes back, leaving 125 spent, the quarter rounded down by integer
            // division. The cell is empty again and the peasant is out.
            Assert.Equal(gold - BuildingProc.V_GOLD_COST[32] * 10u / 4, LevelProc.V_LEVEL_DATA.V_GOLD[0]);
            Assert.Null(LevelProc.V_OBJECT_MAP_PTR[6, 6]);
            Assert.Equal(0, (int)(peasant.Flags & ObjectFlags.IsInside));
        }
    }
}
