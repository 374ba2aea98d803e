/*
 * Loads a level the way the program starts, with the test platform's files, screen and sound, then
 * checks what the loaded game holds: where objects stand, what is explored, a dialog's grey
 * dimming, object pool codes, the minimap pages and a custom map's starting armies.
 * LoadCampaignLevel keeps the procs it wires together in static fields, so the mission and order
 * tests drive that same game. The game's state is static, so every test loads again first, and a
 * test that changes a shared table restores it in a finally block.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.Core.Sound;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.Game.GameObjects;
using WinWar.Network;
using WinWar.WIP.Game;
using Xunit;

namespace WinWar.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Passes only the event proc to MainProc, with null as the first argument, and gives the
        /// test an Init that runs w_Init.
        /// </summary>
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
        /// Written by every LoadCampaignLevel call and read by MissionTests and OrderTests, so they
        /// always refer to the game of the latest load.
        /// </summary>
        internal static NetProc _netProc;
        internal static LeftBarProc _leftBar;
        internal static ActionProc _actionProc;
        internal static EndMissionProc _endMission;
        internal static LevelProc _level;
        internal static GameMenu _gameMenu;
        internal static TestPlatform.Sound _sound;

        /// <summary>
        /// Starts the game as the program does, up to a loaded first campaign level of race, or
        /// with custom the first small custom map.
        /// </summary>
        internal static void LoadCampaignLevel(short race, bool custom = false)
        {
            // The files folder, screen and sound are all in place before w_Init runs on the new
            // event proc.
            ParamsContainer.V_CUR_DIRECTORY = TestPlatform.FilesFolder();
            var sound = _sound = new TestPlatform.Sound();
            MainProc.Display = new TestPlatform.Screen();
            SoundProc.Init(sound);
            s_MusicStruct.mp = sound;
            var events = new EventProc();
            new StartUp(events).Init();
            // One session and one end-mission proc are shared by the game menu, action proc, net
            // proc and level, so the tests' commands and mission checks all meet the same objects.
            var session = new NetworkSession(events);
            var endMission = _endMission = new EndMissionProc(session);
            var gameMenu = _gameMenu = new GameMenu(session, null);
            _netProc = new NetProc(session, gameMenu, _actionProc = new ActionProc(session, endMission), endMission);
            _leftBar = new LeftBarProc();
            var level = _level = new LevelProc(session, endMission, gameMenu, _leftBar);
            // Race and custom flag are written before sub_1E100 and the level load run; custom
            // gives IsCustomMap 1, otherwise 0.
            LevelProc.V_LEVEL_DATA.V_PLAYER_RACE = race;
            LevelProc.V_COUNTERS.IsCustomMap = (short)(custom ? 1 : 0);
            LevelProc.sub_1E100();
            level.w_LoadLevelData(null);
            // The level seeds the game's random numbers from the clock; the tests fix the seed.
            LevelProc.w_SetupRndSeed(1);
        }

        [Fact]
        public void ALevelLoadsWithItsObjectsWhereTheLevelDataPutsThem()
        {
            LoadCampaignLevel(0);

            s_Object townHall = LevelProc.V_OBJECT_MAP_PTR[2, 2];
            Assert.Equal(40, townHall.Type);
            Assert.Equal(0, townHall.PlayerId);
            // The town hall covers several cells, so cells 2, 2 and 4, 4 hold the same object.
            Assert.Same(townHall, LevelProc.V_OBJECT_MAP_PTR[4, 4]);
            // The map is indexed [x, y] by cell and a cell is 16 pixels wide: the footman at [7,
            // 3] has PosX 7 * 16 = 112.
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];
            Assert.Equal(0, footman.Type);
            Assert.Equal(7 * 16, footman.PosX);
            Assert.Equal(1, LevelProc.V_OBJECT_MAP_PTR[54, 54].PlayerId);
            Assert.Same(townHall, GameProc.V_TOWN_HALL_PTR[0]);
        }
    
        [Fact]
        public void ABoxSelectsOnlyThePlayersUnits()
        {
            LoadCampaignLevel(0);
            // An enemy of type 1 for player 1 at cell 8, 4 lies inside the box, so the box takes
            // in objects of both sides.
            ObjectsContainer.w_CreateUnit(8 * 16, 4 * 16, 1, 1);

            // A box on the map from cell 5,2 to cell 9,5, around the peasants, the fighters and
            // the enemy fighter, next to the town hall.
            SelectionFrame.w_SelectWithFrameEvent(new s_SysEvent { MouseX = 72 + 5 * 16, MouseY = 12 + 2 * 16 });
            // A cell's screen point is the map corner 72, 12 plus 16 per cell: cell 9, 5 is at
            // 216, 92.
            SelectionFrame.w_FinishSelectionFrame(new s_SysEvent { MouseX = 72 + 9 * 16, MouseY = 12 + 5 * 16 });
            _netProc.w_ProcessNetwork();

            // Four picks, none the enemy and none the town hall (type 40, not below 32), each
            // carrying Selection0.
            Assert.Equal(4, Selection.V_SELECTED_CNT[0]);
            for (var obj = Selection.w_GetFirstSelectedObject(); obj != null; obj = Selection.w_GetNextSelectedObject())
            {
                Assert.Equal(0, obj.PlayerId);
                Assert.True(obj.Type < 32);
                Assert.True((obj.Flags & ObjectFlags.Selection0) != 0);
            }
        }

        [Fact]
        public void TheMapAroundThePlayersObjectsIsExploredOnLoad()
        {
            LoadCampaignLevel(0);

            // Each cell has a 16-bit word at (y * 64 + x) * 2, so cell 7, 3 is at offset 398. A
            // player's pattern bit is clear where that player has explored: clear beside the
            // footman for player 0, still set at 30, 30, and set at 7, 3 for player 1.
            Assert.Equal(0, LevelProc.V_MAP_VISIBILITY.ReadUInt16((3 * 64 + 7) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[0]);
            Assert.NotEqual(0, LevelProc.V_MAP_VISIBILITY.ReadUInt16((30 * 64 + 30) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[0]);
            Assert.NotEqual(0, LevelProc.V_MAP_VISIBILITY.ReadUInt16((3 * 64 + 7) * 2) & VisibilityProc.V_VISIBILITY_PATTERN[1]);
        }

        [Fact]
        public void AnInGameDialogDimsTheScreenToGrey()
        {
            LoadCampaignLevel(0);
            // The flag is on only while the box is shown and hidden; finally clears it so later
            // tests start outside the game cycle.
            GameProc.V_IS_INSIDE_GAME_CYCLE = true;
            try
            {
                _gameMenu.w_ShowBoxButtons(true, true);
                _gameMenu.w_ShowBoxButtons(false, true);
            }
            finally
            {
                GameProc.V_IS_INSIDE_GAME_CYCLE = false;
            }

            // Each of the first 128 palette entries, read as red, green and blue, must have three
            // equal parts, which is grey.
            for (int i = 0; i < 128 * 3; i += 3)
            {
                Assert.Equal(PaletteProc.V_PALETTE2[i], PaletteProc.V_PALETTE2[i + 1]);
                Assert.Equal(PaletteProc.V_PALETTE2[i], PaletteProc.V_PALETTE2[i + 2]);
            }
        }

        [Fact]
        public void AnObjectCodesToItsPoolIndexAndBack()
        {
            LoadCampaignLevel(0);
            s_Object footman = LevelProc.V_OBJECT_MAP_PTR[7, 3];

            // w_CodeOrDecodeObj_1 gives an object's pool index and w_CodeOrDecodeObj_0 turns an
            // index back into the object; null and -1 map to each other.
            short code = LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(footman);

            Assert.Same(footman, LevelProc.V_OBJECTS_PTR[code]);
            Assert.Same(footman, LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(code));
            Assert.Equal(-1, LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_1(null));
            Assert.Null(LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(-1));
        }

        [Fact]
        public void F6AndF7ShowTheMinimapsStatisticsAndHarvestPages()
        {
            LoadCampaignLevel(0);
            InputHandler.sub_1A328(new s_SysEvent());
            LevelProc.V_COUNTERS.V_TOTAL_GOLD_MINED[0] = 100;
            foreach (byte key in new byte[] { 0x40, 0x41 })
            {
                EventProc.Instance.w_SetSysEvent(new s_SysEvent { SenderId = 128, field_2 = (int)ListenerTypeEnum.Keyboard, KeyboardState = key });
                EventProc.Instance.w_ProcessEvents();
                MinimapProc.w_DrawMinimap();
                Assert.Equal(1, VideoProc.V_VIDEOLAYERS[16].Active_old);
            }
        }

        [Fact]
        public void TheArmyPagesCountsChooseEachSidesStartingArmyOnACustomMap()
        {
            // Counts active objects of a player whose type with its low bit cleared equals type,
            // so Count(1, 0) counts types 0 and 1 together.
            int Count(int player, int type)
            {
                int count = 0;
                for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
                {
                    s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                    count += (obj.Flags & ObjectFlags.Inactive207) == 0 && obj.PlayerId == player && (obj.Type & ~1) == type ? 1 : 0;
                }
                return count;
            }
            LoadCampaignLevel(0, true);
            Assert.Equal((2, 0, 2), (Count(0, 0), Count(0, 8), Count(1, 0)));

            // Three archers more for the player, one footman fewer for the opponent.
            GameProc.dword_51660[1] = 4;
            // Entry 1 goes from 1 to 4 and entry 7 from 3 to 2, which below shows as type 8 rising
            // from 0 to 3 for player 0 and type 0 falling from 2 to 1 for player 1; finally puts
            // back 1 and 3 for later loads.
            GameProc.dword_51660[7] = 2;
            try
            {
                LoadCampaignLevel(0, true);
            }
            finally
            {
                GameProc.dword_51660[1] = 1;
                GameProc.dword_51660[7] = 3;
            }

            Assert.Equal((2, 3, 1), (Count(0, 0), Count(0, 8), Count(1, 0)));
            Assert.Equal(8, LevelProc.V_OBJECT_MAP_PTR[9, 7].Type);
        }
    }
}
