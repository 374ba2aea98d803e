using Android.OS;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.Core.Sound;
using WinWar.Game;
using WinWar.Network;
using WinWarApp.Platfrom;
using Xunit;

namespace WinWar.Tests
{
    public class LevelTests
    {
        private class StartUp : MainProc
        {
            public StartUp(EventProc events) : base(null, events)
            {
            }

            public void Init()
            {
                w_Init();
            }
        }

        /// <summary>
        /// Starts the game as the program does, up to a loaded first campaign level of race.
        /// </summary>
        internal static void LoadCampaignLevel(short race)
        {
            ParamsContainer.V_CUR_DIRECTORY = TestPlatform.FilesFolder();
            var sound = new TestPlatform.Sound();
            MainProc.Display = new TestPlatform.Screen();
            SoundProc.Init(sound);
            s_MusicStruct.mp = sound;
            var events = new EventProc();
            new StartUp(events).Init();
            var session = new NetworkSession(events);
            var endMission = new EndMissionProc(session);
            var level = new LevelProc(session, endMission, new GameMenu(session, null), new LeftBarProc());
            LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = race;
            LevelProc.V_COUNTERS.IsCustomMap = 0;
            LevelProc.sub_1E100();
            level.w_LoadLevelData(null);
        }

        [Fact]
        public void ALevelLoadsWithItsObjectsWhereTheLevelDataPutsThem()
        {
            LoadCampaignLevel(0);

            s_Object townHall = LevelProc.V_OBJECT_MAP_PTR[2, 2];
            Assert.Equal(40, townHall.Type);
            Assert.Equal(0, townHall.PlayerId);
            Assert.Same(townHall, LevelProc.V_OBJECT_MAP_PTR[4, 4]);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            Assert.Equal(0, footman.Type);
            Assert.Equal(7 * 16, footman.PosX);
            Assert.Equal(1, LevelProc.V_OBJECT_MAP_PTR[54, 54].PlayerId);
            Assert.Same(townHall, GameProc.V_TOWN_HALL_PTR[0]);
        }
    }
}
