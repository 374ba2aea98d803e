/*
 * Saves a running campaign game to memory, loads it back over a freshly loaded level and compares
 * text snapshots of the game state. It compares right after loading and again after 200 more
 * cycles, to check that the loaded game goes on exactly as the original did. Two more tests check
 * that selection marks are not restored and that data without the header is rejected.
 */
using System.IO;
using System.Linq;
using WinWar.Core;
using WinWar.Game;
using Xunit;

namespace WinWar.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// What a game is made of: each object in play, the gold, the counters and the seed.
        /// </summary>
        private static string Snapshot()
        {
            // Inactive objects are skipped, so only objects in play are compared; a unit's target
            // appears as its offset, a value that can be compared as text rather than an object
            // reference.
            var objects = Enumerable.Range(0, LevelProc.V_OBJECTS_PTR.Length).Select(i => LevelProc.V_OBJECTS_PTR[i])
                .Where(obj => (obj.Flags & ObjectFlags.Inactive207) == 0)
                .Select(obj => $"{obj.Type}/{obj.PlayerId}@{obj.PosX},{obj.PosY}:{obj.Health} {obj.CurrentAction} {(obj as s_Unit)?.TargetPointer?.GetOffset()}");
            // The random seed is included, so a seed that loading fails to restore shows up as a
            // mismatch.
            return string.Join(";", objects) + $"|{LevelProc.V_LEVEL_DATA.V_GOLD[0]},{LevelProc.V_LEVEL_DATA.V_GOLD[1]}|{LevelProc.V_COUNTERS.GameCycles}|{LevelProc.V_COUNTERS.V_RND_SEED}";
        }

        private static void RunGameCycles(int count)
        {
            for (int cycle = 0; cycle < count; cycle++)
            {
                LevelProc.V_COUNTERS.GameCycles++;
                OrderTests.RunCycles(1);
            }
        }

        [Fact]
        public void ALoadedGameHasTheSavedStateAndRunsOnTheSameWay()
        {
            LevelTests.LoadCampaignLevel(0);
            LevelProc.V_COUNTERS.AttackWaitTime = 100;
            RunGameCycles(150);
            var stream = new MemoryStream();
            var save = new SaveFile(stream);
            Assert.True(save.WriteHeader("test"));
            save.w_SaveGame();
            string saved = Snapshot();
            RunGameCycles(200);
            string later = Snapshot();

            // Reloading the level first resets the game, so the snapshot compared next comes from
            // the save rather than from the earlier run.
            LevelTests.LoadCampaignLevel(0);
            var loaded = new SaveFile(new MemoryStream(stream.ToArray()));
            Assert.True(loaded.ReadHeader());
            LevelTests._level.w_LoadLevelData(loaded.w_SaveFile_Open());

            Assert.Equal(saved, Snapshot());
            RunGameCycles(200);
            Assert.Equal(later, Snapshot());
        }

        [Fact]
        public void ALoadedGameHasNoObjectMarkedSelected()
        {
            LevelTests.LoadCampaignLevel(0);
            OrderTests.Select(LevelProc.V_OBJECT_MAP_PTR[7, 4]);
            var stream = new MemoryStream();
            Assert.True(new SaveFile(stream).WriteHeader("test"));
            // A second SaveFile over the same stream writes after the header, since both share the
            // stream's position.
            new SaveFile(stream).w_SaveGame();

            LevelTests.LoadCampaignLevel(0);
            var loaded = new SaveFile(new MemoryStream(stream.ToArray()));
            Assert.True(loaded.ReadHeader());
            LevelTests._level.w_LoadLevelData(loaded.w_SaveFile_Open());

            Assert.DoesNotContain(Enumerable.Range(0, LevelProc.V_OBJECTS_PTR.Length), i => (LevelProc.V_OBJECTS_PTR[i].Flags & ObjectFlags.Selection0) != 0);
        }

        [Fact]
        public void AFileWithoutTheGamesHeaderIsNotLoaded()
        {
            Assert.False(new SaveFile(new MemoryStream(new byte[20])).ReadHeader());
            Assert.False(new SaveFile(new MemoryStream(new byte[100])).ReadHeader());
        }
    }
}
