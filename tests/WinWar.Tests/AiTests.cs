/*
 * Checks the computer player by loading campaign level 0, stepping game cycles with
 * OrderTests.RunCycles, and then reading unit targets, actions, gold and unit counts from the
 * shared static game state. Tests change a timer or counter first so that the behaviour fires
 * within a bounded number of cycles.
 */
using WinWar.Core;
using WinWar.Game;
using WinWar.Game.GameObjects;
using Xunit;

namespace WinWar.Tests
{
    public class AiTests
    {
        [Fact]
        public void AnIdleUnitAnswersAnEnemyInReach()
        {
            LevelTests.LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 4];
            // An enemy of player 1 is made at cell (7, 5), in 16-pixel units, one cell below the
            // footman at (7, 4).
            s_Object enemy = ObjectsContainer.w_CreateUnit(7 * 16, 5 * 16, 1, 1);
            LevelProc.V_LEVEL_DATA.V_AI_TYPE[1] = 0;

            // Runs at most 100 cycles and stops as soon as the footman targets the enemy, so a
            // slow reply fails the asserts instead of looping forever.
            for (int cycle = 0; cycle < 100 && ((s_Unit)footman).TargetPointer != enemy; cycle++)
            {
                OrderTests.RunCycles(1);
            }

            Assert.Same(enemy, ((s_Unit)footman).TargetPointer);
            Assert.Equal(e_Action.e_Action_RelativeAttack, footman.CurrentAction);
        }

        [Fact]
        public void AComputerWorkerMinesAndBringsGoldHome()
        {
            LevelTests.LoadCampaignLevel(0);
            // Zeroing every AI timing removes the computer's delays. The loop then runs up to 3000
            // cycles, until player 1's gold rises above its starting amount.
            for (int i = 0; i < LevelProc.V_LEVEL_DATA.AiTimings.Size; i++)
            {
                LevelProc.V_LEVEL_DATA.AiTimings[i] = 0;
            }
            uint gold = LevelProc.V_LEVEL_DATA.V_GOLD[1];

            for (int cycle = 0; cycle < 3000 && LevelProc.V_LEVEL_DATA.V_GOLD[1] <= gold; cycle++)
            {
                OrderTests.RunCycles(1);
            }

            Assert.True(LevelProc.V_COUNTERS.PeasantsMining[1] >= 1);
            Assert.True(LevelProc.V_LEVEL_DATA.V_GOLD[1] > gold);
        }

        [Fact]
        public void AComputerBarracksTrainsOnItsTimer()
        {
            LevelTests.LoadCampaignLevel(0);
            int fighters = GameProc.V_UNITS_CNT[1] - GameProc.V_PEASANT_CNT[1];

            // The barracks' timer runs 150 idle rounds of four cycles before the training.
            OrderTests.RunCycles(400);
            // 400 cycles fall short of the 600 the timer needs, so the fighter count (units less
            // peasants) is unchanged. 800 more cycles make 1200 in all.
            Assert.Equal(fighters, GameProc.V_UNITS_CNT[1] - GameProc.V_PEASANT_CNT[1]);
            OrderTests.RunCycles(800);

            Assert.Equal(fighters + 1, GameProc.V_UNITS_CNT[1] - GameProc.V_PEASANT_CNT[1]);
        }

        [Fact]
        public void AComputerArmyIsSentAtThePlayer()
        {
            LevelTests.LoadCampaignLevel(0);
            // Zero makes the attack due at once. The last assert checks that a new wait was set
            // ahead of GameCycles.
            LevelProc.V_COUNTERS.AttackWaitTime = 0;
            s_Object grunt = LevelProc.V_OBJECT_MAP_PTR[51, 55];

            OrderTests.RunCycles(20);

            s_Object target = ((s_Unit)grunt).TargetPointer;
            Assert.NotNull(target);
            Assert.Equal(0, target.PlayerId);
            Assert.Equal(e_Action.e_Action_Move, grunt.CurrentAction);
            Assert.True(LevelProc.V_COUNTERS.AttackWaitTime > LevelProc.V_COUNTERS.GameCycles);
        }

        [Fact]
        public void TheComputersAttackTimeComesRoundAfterTheCycleCountWraps()
        {
            LevelTests.LoadCampaignLevel(0);
            // The first attack is timed from 65000. GameCycles is then put back to 1000, as after
            // a wrap, and a grunt made later must still get a target within 20 cycles.
            LevelProc.V_COUNTERS.GameCycles = 65000;
            LevelProc.V_COUNTERS.AttackWaitTime = 0;
            OrderTests.RunCycles(20);

            LevelProc.V_IS_LEVEL_LOADING = true;
            var grunt = (s_Unit)ObjectsContainer.w_CreateUnit(57 * 16, 50 * 16, 1, 1);
            LevelProc.V_IS_LEVEL_LOADING = false;
            LevelProc.V_COUNTERS.GameCycles = 1000;
            OrderTests.RunCycles(20);

            Assert.NotNull(grunt.TargetPointer);
        }
    }
}
