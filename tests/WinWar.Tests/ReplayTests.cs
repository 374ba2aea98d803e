/*
 * Records a short campaign game in which a footman is selected, ordered to a tile and walked
 * there. It then loads the same level in playback mode and checks that the recorded commands move
 * the footman through the same positions at the same cycles. Play drives cycles the way the game
 * loop does, so commands are issued and replayed at cycle boundaries.
 */
using System.IO;
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.Game;
using WinWar.Game.ScreenModes;
using WinWar.New;
using WinWar.WIP.Game;
using Xunit;

namespace WinWar.Tests
{
    public class ReplayTests
    {
        /// <summary>
        /// Game cycles as the game's loop runs them: the cycle's commands, then the objects.
        /// </summary>
        private static void Play(int cycles)
        {
            for (int cycle = 0; cycle < cycles; cycle++)
            {
                LevelTests._netProc.w_ProcessNetwork();
                LevelProc.V_COUNTERS.GameCycles++;
                OrderTests.RunCycles(1);
            }
        }

        [Fact]
        public void ARecordedGamePlaysBackItsOrdersAtTheirCycles()
        {
            Replay.AutoRecording = true;
            try
            {
                LevelTests.LoadCampaignLevel(0, true);
                Assert.Equal(ReplayState.Recording, Replay.State);
                s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 6];
                // The slot is kept rather than the object, so Footman() reads whichever object
                // sits in that slot, which after the reload is the replayed footman.
                short slot = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(footman);
                (short, short) Footman() => (LevelProc.V_OBJECTS_PTR[slot].PosX, LevelProc.V_OBJECTS_PTR[slot].PosY);
                Play(10);
                // One command a cycle, as the player's input goes out.
                Selection.w_SelectObjects(1, new[] { footman });
                Play(1);
                LevelTests._leftBar.w_ShowLeftBar();
                Assert.True(LevelTests._leftBar.sub_29354(new s_SysEvent { KeyboardState = 0x32 }));
                Play(1);
                TargetMode.w_SetTarget(12, 9, null);
                // After 10 + 1 + 1 + 30 = 42 cycles the footman is mid-walk; playback checks the
                // same point with Play(42).
                Play(30);
                var walking = Footman();
                Play(300);
                var arrived = Footman();
                // Positions are in pixels at 16 a tile, so tile (12, 9) is (192, 144).
                Assert.Equal((12 * 16, 9 * 16), arrived);
                Replay.Stop();
                Replay.AutoRecording = false;

                Replay.FileName = Directory.GetFiles(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "REPLAYS"))[0];
                Replay.State = ReplayState.Preparing;
                LevelTests.LoadCampaignLevel(0, true);
                Assert.Equal(ReplayState.Playing, Replay.State);
                Play(42);
                Assert.Equal(walking, Footman());
                Play(300);
                Assert.Equal(arrived, Footman());
            }
            finally
            {
                // Runs even when an assertion fails, so the recorder is off for the next test,
                // which shares the engine's static state.
                Replay.AutoRecording = false;
                Replay.Stop();
            }
        }
    }
}
