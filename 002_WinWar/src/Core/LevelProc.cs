/*
 * Loads a mission into shared static state, either fresh from level resources or from an open save
 * stream, and also runs the start-up logo screen and the mouse cursor. LevelProc.w_LoadLevelData
 * reads level data and counters first, then w_LoadLevelResources allocates the map buffers and the
 * object and bullet arrays, sub_2D4B8 fills those arrays, and the various screen and input units
 * are reset last, with V_IS_LEVEL_LOADING raised for the whole sequence. LogoProc shows a logo
 * with palette fades and pumps events until a click or a countdown ends. MouseProc clamps raw
 * mouse input to a 320x200 screen, posts button events through one shared event object, and moves
 * the cursor video layer so that the cursor's hot spot sits on the pointer.
 */
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Controls;
using WinWar.Core.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.Game.GameObjects;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.New;
using WinWar.WIP.Game;

namespace WinWar.Core
{
    /// <summary>
    /// Per-mission loader; most of its state is static, so only one level is live at a time, and
    /// the three injected units are reset at the end of each load.
    /// </summary>
    public class LevelProc : BusinessUnitLight
    {
        internal LevelProc(NetworkSession session, EndMissionProc endMission, WinWar.Controls.GameMenu gameMenu, LeftBarProc leftBarProc) : base(session.EventManager)
        {
            _endMissionPage = endMission;
            _gameMenu = gameMenu;
            _leftBarProc = leftBarProc;
        }

        /// <summary>
        /// Level header extracted from resources or read from a save; race, scroll, music and
        /// resource ids are taken from it.
        /// </summary>
        public static s_LevelData V_LEVEL_DATA = new s_LevelData();

        /// <summary>
        /// Mutable per-game counters, including the random seed and the current level id; saved and
        /// restored as one block.
        /// </summary>
        public static s_Counters V_COUNTERS = new s_Counters();

        /// <summary>
        /// Cheat flags; part of them is cleared on every level load.
        /// </summary>
        internal static e_CheatCodes V_CHEAT_CODE = 0;

        internal static void w_SetupRndSeed(uint seed)
        {
            V_COUNTERS.V_RND_SEED = seed;
        }

        /// <summary>
        /// Loads a mission from the save stream when saveFile is non-null, otherwise from level
        /// resources. The save is read strictly in order: preferences, level data, counters, then
        /// map buffers, objects, bullets and heap. Any change to the order of reads here or in the
        /// called loaders breaks existing save files.
        /// </summary>
        internal void w_LoadLevelData(SaveFile saveFile)
        {
            // Holds the opponent race for a custom map across the header extraction, which would
            // otherwise overwrite it.
            int num = 0;
            V_IS_LEVEL_LOADING = true;
            if (saveFile != null)
            {
                // Save layout starts with preferences, level data and counters, in this order;
                // volume and seed are applied only after all three are read.
                saveFile.w_SaveFile_Read(MainProc.V_PREFERENCES, MainProc.V_PREFERENCES.Size);
                saveFile.w_SaveFile_Read(V_LEVEL_DATA, V_LEVEL_DATA.Size);
                saveFile.w_SaveFile_Read(V_COUNTERS, V_COUNTERS.Size);
                WinWar.Core.Controls.GameMenu.GameMenuOptions.w_SetVolume(MainProc.V_PREFERENCES.MusicLevel, MainProc.V_PREFERENCES.SoundLevel);
                w_SetupRndSeed(V_COUNTERS.V_RND_SEED);
            }
            else
            {
                // A fresh level restarts the cycle count; a loaded one keeps the saved value.
                V_COUNTERS.GameCycles = 0;
                // When networked, the seed is left untouched here.
                if (NetProc.V_NET_IS_CONNECTED == false)
                {
                    uint seed = 0u;
                    if (DemoProc.V_IS_DEMO)
                    {
                        // A fixed seed makes each demo run repeat the same random sequence; normal
                        // games seed from the clock.
                        seed = 1u;
                    }
                    else
                    {
                        seed = SystemProc.time();
                    }
                    w_SetupRndSeed(seed);
                }
                Replay.Init();
                int num2 = 0;
                // Player and opponent races picked in the menu are kept aside before the level
                // header is extracted, because w_ExtractResource fills V_LEVEL_DATA from the
                // resource and replaces them.
                if (V_COUNTERS.IsCustomMap != 0)
                {
                    num2 = V_LEVEL_DATA.V_PLAYER_RACE;
                    num = V_LEVEL_DATA.V_OPPONENT_RACE;
                    w_SetCustomMap();
                }
                // The size check only prints a console message; extraction still goes ahead.
                if (ResourceProc.w_ReadResourceHeader(V_COUNTERS.V_CUR_LEVEL_ID, 0) > 3000)
                {
                    ErrorProc.w_PrintConsole("game:1");
                }
                ResourceProc.w_ExtractResource(V_LEVEL_DATA, 0);
                if (V_COUNTERS.IsCustomMap != 0)
                {
                    V_LEVEL_DATA.V_PLAYER_RACE = (short)num2;
                    V_LEVEL_DATA.V_OPPONENT_RACE = (short)num;
                    // Custom maps get a random music id: the random value modulo 6, plus 2; for
                    // example 9 gives 9 % 6 + 2 = 5.
                    V_LEVEL_DATA.MusicId = (ushort)(GameProc.w_Random(3u) % 6 + 2);
                }
            }
            // Keeps only the cheat bits set in this mask; this happens on fresh and saved loads
            // alike.
            V_CHEAT_CODE &= unchecked((e_CheatCodes)(-1543503872));
            AiProc.word_51DE6[0] = BuildingFlags.Unknown100;
            // The second entry differs between networked and local play.
            if (NetProc.V_NET_IS_CONNECTED)
            {
                AiProc.word_51DE6[1] = BuildingFlags.Unknown200;
            }
            else
            {
                AiProc.word_51DE6[1] = 0;
            }
            MapResources.sub_2B91C(V_LEVEL_DATA);
            // Saved games already carry their AI counters, so they are reset only for a fresh
            // level.
            if (saveFile == null)
            {
                w_ResetCounters();
            }
            // Must run before sub_2D4B8, because it allocates V_OBJECTS_PTR and
            // BulletsContainer.V_BULLETS_PTR that the later call fills.
            w_LoadLevelResources(saveFile);
            SpritesAnimation.w_LoadSpeedData();
            MapResources.sub_1CB90(V_LEVEL_DATA);
            // Passing true keeps the cumulative statistics restored from the save.
            w_InitData(saveFile != null);
            sub_2D4B8(saveFile);
            V_LEVEL_DATA.Heap.w_ReadLevelHeap(saveFile);
            if (saveFile != null)
            {
                saveFile.sub_249E0();
            }
            // Only a fresh custom map centres the view; the position comes from sub_1B12C and
            // stays (0,0) if no suitable object exists.
            if (V_COUNTERS.IsCustomMap != 0 && saveFile == null)
            {
                Point point = new Point();
                sub_1B12C(point);
                ScrollProc.w_SetMapCenterScrollPos(point.X, point.Y);
            }
            GameSounds.w_LoadIngameSounds(1);
            _endMissionPage.w_DetectEndMissionProc();
            _gameMenu.w_ResetGameMenu();
            MapFrameProc.w_PrepareScreenBorders();
            WinWar.Game.ScreenModes.BuildingMode.w_BuildingMode_Init();
            WinWar.Game.ScreenModes.TargetMode.w_ResetTargetMode();
            ChatProc.sub_19DB4();
            MinimapProc.w_InitwMinimap();
            InputHandler.sub_1A328(null);
            _leftBarProc.w_LeftBarProc_Init();
            Selection.w_ResetSelection();
            NetProc.sub_21968();
            // Cleared only at the very end, so everything reset above sees the flag as set.
            V_IS_LEVEL_LOADING = false;
        }

        /// <summary>
        /// Scans every object slot for an active object owned by player 0. The first one of type 40
        /// or 41 wins at once; otherwise the first matching object of any type is used. If nothing
        /// matches, pt is left as it was.
        /// </summary>
        private static void sub_1B12C(Point pt)
        {
            s_Object found = null;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0 && obj.PlayerId == 0)
                {
                    if (obj.Type == 40 || obj.Type == 41)
                    {
                        found = obj;
                        break;
                    }
                    if (found == null)
                    {
                        found = obj;
                    }
                }
            }
            if (found != null)
            {
                pt.X = found.MapX;
                pt.Y = found.MapY;
            }
        }

        /// <summary>
        /// Frees the tileset buffer and the object and bullet arrays and nulls their references;
        /// the other buffers allocated in w_LoadLevelResources are not released here.
        /// </summary>
        internal static void sub_1B074()
        {
            MemoryProc.w_FreeMemory(MapResources.dword_58570);
            MapResources.dword_58570 = null;
            MemoryProc.w_FreeMemory(V_OBJECTS_PTR);
            V_OBJECTS_PTR = null;
            MemoryProc.w_FreeMemory(BulletsContainer.V_BULLETS_PTR);
            BulletsContainer.V_BULLETS_PTR = null;
        }

        /// <summary>
        /// Builds V_CUR_LEVEL_ID from the menu's map type and map id, as type * 7 + id plus an
        /// offset that differs for network and local play. Type 3 means a random map: its id
        /// chooses how the real type is drawn or fixed, then a random id of 0 to 6 is drawn.
        /// Example, offline with type 1 and id 4: 1 * 7 + 4 = 11, then 11 + 170 = 181.
        /// </summary>
        private static void w_SetCustomMap()
        {
            if (V_COUNTERS.IsCustomMap != 0)
            {
                V_COUNTERS.V_CUSTOM_MAP_TYPE = (short)(int)MainMenuControlSetMap.dword_51620[0];
                V_COUNTERS.V_CUSTOM_MAP_ID = (short)(int)MainMenuControlSetMap.dword_5160C[0];
            }
            // Random picks use w_Random, so a network game stays in step only if every peer draws
            // the same sequence.
            if (V_COUNTERS.V_CUSTOM_MAP_TYPE == 3)
            {
                switch (V_COUNTERS.V_CUSTOM_MAP_ID)
                {
                    case 0:
                        V_COUNTERS.V_CUSTOM_MAP_TYPE = (short)(GameProc.w_Random(29u) & 1);
                        break;
                    case 1:
                        V_COUNTERS.V_CUSTOM_MAP_TYPE = (short)(GameProc.w_Random(28u) % 3);
                        break;
                    case 2:
                        V_COUNTERS.V_CUSTOM_MAP_TYPE = 0;
                        break;
                    case 3:
                        V_COUNTERS.V_CUSTOM_MAP_TYPE = 1;
                        break;
                    case 4:
                        V_COUNTERS.V_CUSTOM_MAP_TYPE = 2;
                        break;
                }
                V_COUNTERS.V_CUSTOM_MAP_ID = (short)(GameProc.w_Random(49u) % 7);
            }
            V_COUNTERS.V_CUR_LEVEL_ID = (short)(V_COUNTERS.V_CUSTOM_MAP_TYPE * 7 + V_COUNTERS.V_CUSTOM_MAP_ID);
            if (NetProc.V_NET_IS_CONNECTED)
            {
                V_COUNTERS.V_CUR_LEVEL_ID = (short)(V_COUNTERS.V_CUR_LEVEL_ID + 149);
            }
            else
            {
                V_COUNTERS.V_CUR_LEVEL_ID = (short)(V_COUNTERS.V_CUR_LEVEL_ID + 170);
            }
        }

        /// <summary>
        /// Resets the per-player AI bookkeeping for five players; -1 coordinates mark a chop area
        /// or global target as unset.
        /// </summary>
        internal static void w_ResetCounters()
        {
            for (int i = 0; i < 5; i++)
            {
                V_COUNTERS.PeasantsRepairing[i] = 0;
                V_COUNTERS.PeasantsMining[i] = 0;
                V_COUNTERS.ChopAreaLeftTop[i].X = -1;
                V_COUNTERS.ChopAreaLeftTop[i].Y = -1;
                V_COUNTERS.FreeAttackPositions[i] = 0;
                V_COUNTERS.anonymous_29[i] = 0;
            }
            V_COUNTERS.GlobalTargetTimer = 1;
            V_COUNTERS.GlobalTargetY = -1;
            V_COUNTERS.GlobalTargetX = -1;
            // Initial wait before AI attacks; this is also the only value set outside the loop
            // besides the global target.
            V_COUNTERS.AttackWaitTime = 6000u;
        }

        /// <summary>
        /// Prepares the object and bullet arrays and the derived tables. From a save, both arrays
        /// are read in full, objects before bullets, and the two building effects are taken from
        /// bullet slots 0 and 1. On a fresh level, all 200 objects and 100 bullets are marked
        /// inactive before the two effect bullets are claimed.
        /// </summary>
        public static void sub_2D4B8(SaveFile saveFile)
        {
            LevelProc.byte_5A7C9 = 0;
            // Clears the shared list and current action so nothing from a previous mission carries
            // over.
            SortedList.Clear();
            ActionProc.V_CUR_ACTION = 0;
            GameProc.V_ACTION = 0;
            if (saveFile != null)
            {
                saveFile.w_SaveFile_Read(LevelProc.V_OBJECTS_PTR, LevelProc.V_OBJECTS_PTR.Size);
                LevelProc.V_OBJECTS_PTR.sub_24AA8(false);
                saveFile.w_SaveFile_Read(BulletsContainer.V_BULLETS_PTR, BulletsContainer.V_BULLETS_PTR.Size);
                BulletsContainer.sub_24B88(false);
                // Relies on the saved bullet array holding smoke in slot 0 and fire in slot 1.
                LevelProc.V_BUILDING_SMOKE_EFFECT = BulletsContainer.V_BULLETS_PTR[0];
                LevelProc.V_BUILDING_FIRE_EFFECT = BulletsContainer.V_BULLETS_PTR[1];
            }
            else
            {
                for (int i = 0; i < 200; i++)
                {
                    LevelProc.V_OBJECTS_PTR[i].Flags = ObjectFlags.Inactive;
                }
                for (int j = 0; j < 100; j++)
                {
                    BulletsContainer.V_BULLETS_PTR[j].Flags = BulletFlags.Inactive;
                }
                LevelProc.V_BUILDING_SMOKE_EFFECT = sub_11F78(e_Bullets.Unknown5);
                LevelProc.V_BUILDING_FIRE_EFFECT = sub_11F78(e_Bullets.e_Bullets_Fire);
            }
            // Sprite sizes are the object footprint scaled by 8 for each of the 52 object types; a
            // 2x3 footprint becomes 16x24.
            for (int k = 0; k < 52; k++)
            {
                GameProc.V_SPRITE_SIZE[k] = new Size
                {
                    SizeX = (short)(ObjectStats.V_SIZE[k].X * 8),
                    SizeY = (short)(ObjectStats.V_SIZE[k].Y * 8)
                };
            }
            GameProc.sub_2D058();
        }

        /// <summary>
        /// Claims a free bullet as a persistent, idle effect, using the first entry of the bullet
        /// speed table for its animation speed.
        /// </summary>
        private static s_Bullet sub_11F78(e_Bullets type)
        {
            s_Bullet s_Bullet = BulletsContainer.w_FindFreeBullet();
            s_Bullet.Type = type;
            s_Bullet.Flags = BulletFlags.Active;
            s_Bullet.Action = WinWar.Game.Enums.e_BulletAction.e_BulletAction_Empty;
            s_Bullet.Direction = 0;
            s_Bullet.SpriteOffset = 0;
            SpritesAnimation.w_ProcessBulletSpeed(s_Bullet, BulletStats.V_BULLET_SPEED[0]);
            return s_Bullet;
        }


        /// <summary>
        /// Shared fire effect bullet reused for burning buildings; saved games restore it from
        /// bullet slot 1.
        /// </summary>
        internal static WinWar.Game.s_Bullet V_BUILDING_FIRE_EFFECT;

        /// <summary>
        /// Shared smoke effect bullet; saved games restore it from bullet slot 0.
        /// </summary>
        internal static WinWar.Game.s_Bullet V_BUILDING_SMOKE_EFFECT;

        /// <summary>
        /// True while w_LoadLevelData is running.
        /// </summary>
        public static bool V_IS_LEVEL_LOADING;

        public static WinWar.Game.TilesMap V_MAP_TILES;

        public static WinWar.Game.LogicMap V_LOGIC_MAP_PTR;

        public static WinWar.Game.ObjectMap V_OBJECT_MAP_PTR;

        internal static WarStream V_MAP_VISIBILITY;

        /// <summary>
        /// Array of 200 object slots; allocated per level in w_LoadLevelResources and freed by
        /// sub_1B074.
        /// </summary>
        public static ObjectArrayEx V_OBJECTS_PTR;

        internal static byte byte_5A7C9;

        /// <summary>
        /// Allocates every per-level map buffer and the object and bullet arrays, loads tileset,
        /// tile cells and palette, and sets up the map view layer. Map tiles, logic map, object map
        /// and visibility then come either from the save stream, in that order, or from resources
        /// with empty object and visibility maps.
        /// </summary>
        internal void w_LoadLevelResources(SaveFile saveFile)
        {
            Selection.V_ACTION_MOUSE_CURSOR = MouseTypes.Arrow;
            SelectionFrame.V_IS_SELECTION_FRAME = false;
            MapControl.V_LEFT_CLICK_PROC_TMP = InputHandler.sub_1B448;
            MapControl.V_RIGHT_CLICK_PROC_TMP = MapControl.w_CenterMapRightClick;
            ScrollProc.w_SetTargetScroll(false);
            ScrollProc.w_SetClickScroll(false);
            // Each call allocates new buffers; the previous ones are not freed here.
            MapResources.dword_5858C = MemoryProc.w_AllocMemoryBuf(16384);
            V_MAP_TILES = MemoryProc.w_AllocMemoryBuf<WinWar.Game.TilesMap>(8192);
            V_OBJECT_MAP_PTR = MemoryProc.w_AllocMemoryBuf<WinWar.Game.ObjectMap>(16384);
            RouteProc.V_PLANNED_ROUTE = MemoryProc.w_AllocMemoryBuf(8192);
            V_MAP_VISIBILITY = MemoryProc.w_AllocMemoryBuf(8192);
            V_LOGIC_MAP_PTR = MemoryProc.w_AllocMemoryBuf<WinWar.Game.LogicMap>(8192);
            MapResources.dword_58570 = MemoryProc.w_AllocMemoryBuf(65536);
            MapResources.V_TILES_SCREEN_BUF = MemoryProc.w_AllocMemoryBuf(65536);
            BulletsContainer.V_BULLETS_PTR = new ObjectArray<s_Bullet>(100, s_Bullet.SIZE);
            // New arrays start zeroed before any slot is marked inactive or read from a save.
            SystemProc.memset_(BulletsContainer.V_BULLETS_PTR, 3800, 0);
            V_OBJECTS_PTR = new ObjectArrayEx(200, s_Object.SIZE);
            SystemProc.memset_(V_OBJECTS_PTR, 18400, 0);
            ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.TilesetResource, 0);
            ResourceProc.w_ExtractResource(MapResources.dword_58570, 0);
            ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.TileCellsResource, 0);
            ResourceProc.w_ExtractResource(MapResources.dword_5858C, 0);
            ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.Palette, 0);
            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            // The race-specific resource is written into the same palette stream at offset 384,
            // overlaying part of the level palette before all 256 entries are registered.
            ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.V_PLAYER_RACE + 212, 0);
            PaletteProc.V_PALETTE.Position = 384;
            ResourceProc.w_ExtractResource2<WarStream>(PaletteProc.V_PALETTE, 0);
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
            ScrollProc.w_SetupScrollMax();
            // The map view layer covers x 72 to 311 and y 12 to 187 of the 320x200 screen, drawn
            // by w_ProcessMapScr rather than from an image.
            VideoProc.V_VIDEOLAYERS[22].PosX = 72;
            VideoProc.V_VIDEOLAYERS[22].PosY = 12;
            VideoProc.V_VIDEOLAYERS[22].SizeX = 240;
            VideoProc.V_VIDEOLAYERS[22].SizeY = 176;
            VideoProc.V_VIDEOLAYERS[22].ImagePtr = null;
            VideoProc.V_VIDEOLAYERS[22].ProcessProc = MapControl.w_ProcessMapScr;
            VideoProc.V_VIDEOLAYERS[22].Active_old = 1;
            if (saveFile != null)
            {
                saveFile.w_SaveFile_Read(V_MAP_TILES, V_MAP_TILES.Size);
                saveFile.w_SaveFile_Read(V_LOGIC_MAP_PTR, V_LOGIC_MAP_PTR.Size);
                saveFile.w_SaveFile_Read(V_OBJECT_MAP_PTR, V_OBJECT_MAP_PTR.Size);
                // Called right after the object map read and before visibility is read, keeping
                // the save order intact.
                V_OBJECT_MAP_PTR.sub_24A68();
                saveFile.w_SaveFile_Read(V_MAP_VISIBILITY, V_MAP_VISIBILITY.Size);
            }
            else
            {
                ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.TilesResource, 0);
                ResourceProc.w_ExtractResource(V_MAP_TILES, 0);
                ResourceProc.w_ReadResourceHeader(LevelProc.V_LEVEL_DATA.LogicMapResource, 0);
                ResourceProc.w_ExtractResource(V_LOGIC_MAP_PTR, 0);
                // 255 fills every object map cell as empty, while visibility starts at 0.
                SystemProc.memset_(V_OBJECT_MAP_PTR, 16384, 255);
                SystemProc.memset_(V_MAP_VISIBILITY, 8192, 0);
                // Resource scroll values are halved once, only on a fresh load; a saved level
                // already holds the halved values, so halving again would shift the view.
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X /= 2;
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y /= 2;
                // Demos skip the visibility reset.
                if (!DemoProc.V_IS_DEMO)
                {
                    VisibilityProc.w_ResetVisibility();
                }
            }
            ScrollProc.w_SetMapScrollPos(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X, LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y);
        }

        /// <summary>
        /// Clears the derived per-player counts, which are rebuilt from the objects. The town hall
        /// positions and the kill, destruction and resource totals are cleared only when isLoaded
        /// is false, so a saved game keeps its statistics.
        /// </summary>
        internal static void w_InitData(bool isLoaded)
        {
            for (int i = 0; i < 5; i++)
            {
                GameProc.V_TOWN_HALL_PTR[i] = null;
                GameProc.V_STRUCTS_CNT[i] = 0;
                GameProc.V_STRUCTS_CNT_2[i] = 0;
                GameProc.V_TOWER_CNT[i] = 0;
                GameProc.V_MILL_CNT[i] = 0;
                GameProc.V_BLACKSMITH_CNT[i] = 0;
                GameProc.V_STABLES_CNT[i] = 0;
                GameProc.V_FARM_CNT[i] = 0;
                GameProc.V_BARRACK_CNT[i] = 0;
                GameProc.V_FOOD[i] = 0;
                GameProc.V_UNITS_CNT[i] = 0;
                GameProc.V_PEASANT_CNT[i] = 0;
                GameProc.V_NEUTRAL_UNIT_CNT[i] = 0;
                GameProc.V_MAGIC_UNIT_CNT[i] = 0;
                if (!isLoaded)
                {
                    V_COUNTERS.TownHallPos[i].X = 0;
                    V_COUNTERS.TownHallPos[i].Y = 0;
                    V_COUNTERS.V_BUILDING_OBJECTS[i] = 0;
                    V_COUNTERS.StructsBuildingCnt[i] = 0;
                    V_COUNTERS.UnitsDestroyedCnt[i] = 0;
                    V_COUNTERS.StructuresDestroyedCnt[i] = 0;
                    V_COUNTERS.V_UNITS_KILLED[i] = 0;
                    V_COUNTERS.V_STRUCTS_DESTROYED[i] = 0;
                    V_COUNTERS.V_TOTAL_GOLD_MINED[i] = 0u;
                    V_COUNTERS.V_TOTAL_LUMBER_CROPPED[i] = 0u;
                }
            }
        }

        /// <summary>
        /// Sets the current level id from the player race plus 119 and fills the five score entries
        /// with fixed values.
        /// </summary>
        internal static void sub_1E100()
        {
            V_COUNTERS.V_CUR_LEVEL_ID = (short)(LevelProc.V_LEVEL_DATA.V_PLAYER_RACE + 119);
            V_COUNTERS.V_PLAYER_SCORES[0] = 0;
            V_COUNTERS.V_PLAYER_SCORES[1] = 44;
            V_COUNTERS.V_PLAYER_SCORES[2] = 1;
            V_COUNTERS.V_PLAYER_SCORES[3] = 44;
            V_COUNTERS.V_PLAYER_SCORES[4] = 1;
        }

        /// <summary>
        /// Shared list cleared by sub_2D4B8 at each level load.
        /// </summary>
        public static SortedList SortedList = new SortedList();

        private EndMissionProc _endMissionPage;
        private WinWar.Controls.GameMenu _gameMenu;
        private LeftBarProc _leftBarProc;
    }

    /// <summary>
    /// Start-up logo screen; it blocks in its own event loop until a click or a timeout.
    /// </summary>
    internal class LogoProc : BusinessUnitLight
    {
        public LogoProc(EventProc eventManager) : base(eventManager)
        {
        }

        /// <summary>
        /// Loads the logo sound, image and palette, hides the mouse layer, fades in, then waits. A
        /// click gives a near-instant fade-out (1), a timeout the slower one (250). The image,
        /// sound and sound set are released at the end.
        /// </summary>
        internal void w_ShowLogo()
        {
            WarImage logoImage = null;
            SoundProc.w_LoadSoundResources(V_LOGO_SOUND_RES);
            SoundProc.w_PlaySound(0);
            VideoProc.w_RegisterScreenImage(ref logoImage, 13, 218, GraphicStats.V_FULL_SCREEN_RECT, VideoProc.w_ImageOverImage);
            ResourceProc.w_ReadResourceHeader(219, 0);
            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
            VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].Active = false;
            PaletteProc.w_FadeIn(250);
            if (w_LogoCycle(45))
            {
                PaletteProc.w_FadeOut(1);
            }
            else
            {
                PaletteProc.w_FadeOut(250);
            }
            VideoProc.V_VIDEOLAYERS[13].Active_old = 0;
            logoImage.w_FreeImage();
            SoundProc.w_StopSound();
            SoundProc.w_LoadSoundResources(null);
        }

        /// <summary>
        /// Replaces all input listeners with this unit's handlers and pumps events and screen
        /// updates until a click arrives or the counter reaches zero. With delay 0 no timer handler
        /// is installed and the counter is set to 1, so only a click ends the loop. With delay 45
        /// the loop ends after 45 timer events. Returns true only when a click ended it.
        /// </summary>
        private bool w_LogoCycle(int delay)
        {
            // Listeners and queued events from the previous screen are dropped, so stale input
            // cannot end the logo at once.
            EventManager.w_Events_ClearListeners();
            EventManager.w_Events_ClearQueue();
            EventManager.V_INPUT_LISTENERS[0] = w_LogoUnit_MouseClickEvt;
            EventManager.V_INPUT_LISTENERS[5] = w_LogoUnit_MouseClickEvt;
            EventManager.V_INPUT_LISTENERS[7] = w_LogoUnit_MouseClickEvt;
            if (delay != 0)
            {
                EventManager.V_INPUT_LISTENERS[8] = w_LogoUnit_TimerEvt;
                V_WAIT_KEY_COUNTER = delay;
            }
            else
            {
                V_WAIT_KEY_COUNTER = 1;
            }
            V_LOGOUNIT_IS_KEY_PRESSED = 0;
            do
            {
                EventManager.w_ProcessEvents();
                VideoProc.w_ProcessScreenImages();
            }
            while (V_LOGOUNIT_IS_KEY_PRESSED == 0 && V_WAIT_KEY_COUNTER != 0);
            return V_LOGOUNIT_IS_KEY_PRESSED == 1;
        }

        private void w_LogoUnit_TimerEvt(Core.Events.s_SysEvent sysEvent)
        {
            V_WAIT_KEY_COUNTER--;
        }

        private void w_LogoUnit_MouseClickEvt(Core.Events.s_SysEvent sysEvent)
        {
            V_LOGOUNIT_IS_KEY_PRESSED = 1;
        }

        /// <summary>
        /// Set to 1 by any of the three mouse listeners.
        /// </summary>
        private int V_LOGOUNIT_IS_KEY_PRESSED;

        /// <summary>
        /// Remaining timer events before the logo times out.
        /// </summary>
        private int V_WAIT_KEY_COUNTER;

        private int[] V_LOGO_SOUND_RES = new int[]
        {
            474,
            0
        };
    }

    /// <summary>
    /// Static mouse state: the clamped pointer position, the cursor video layer, and the conversion
    /// of mouse flags into system events.
    /// </summary>
    public class MouseProc
    {
        public MouseProc()
        {
        }

        /// <summary>
        /// Clamped pointer position, 0 to 319 by 0 to 199, stored by w_MouseSubroutine.
        /// </summary>
        internal static ushort V_MOUSE_POSX;

        internal static ushort V_MOUSE_POSY;

        public static ushort V_MOUSE_SCREEN_X;

        public static ushort V_MOUSE_SCREEN_Y;

        /// <summary>
        /// Index of the video layer that draws the cursor.
        /// </summary>
        internal static int V_MOUSE_VIDEOLAYER;

        internal static int word_5A8AA;

        /// <summary>
        /// Moves the cursor layer so its hot spot is at (x, y): the layer origin is the point minus
        /// the cursor offset, e.g. a pointer at 100 with offset 8 puts the layer at 92. The area is
        /// extended once at the old position and once at the new one, and the event position is
        /// updated afterwards.
        /// </summary>
        internal static void sub_330A0(ushort x, ushort y)
        {
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].w_ExtendDrawAreaIfNeeded();
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].PosX = (short)(x - VideoProc.V_CURSOR_2.PosX);
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].PosY = (short)(y - VideoProc.V_CURSOR_2.PosY);
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].w_ExtendDrawAreaIfNeeded();
            EventProc.V_MOUSE_X = x;
            EventProc.V_MOUSE_Y = y;
        }

        internal static void w_ActivateMouse()
        {
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].Active = true;
        }

        /// <summary>
        /// Clamps the raw position to the screen, then handles each flag in evt on its own, so one
        /// call may post several button events, in the order down-left, up-left, down-right,
        /// up-right, double click. For example x = -5 becomes 0 and x = 400 becomes 319.
        /// </summary>
        public static void w_MouseSubroutine(Core.Mouse.MouseEventEnum evt, int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            else if (x > 319)
            {
                x = 319;
            }
            if (y < 0)
            {
                y = 0;
            }
            else if (y > 199)
            {
                y = 199;
            }
            V_MOUSE_POSX = (ushort)x;
            V_MOUSE_POSY = (ushort)y;
            if ((evt & Core.Mouse.MouseEventEnum.Move) != 0)
            {
                // Movement reports the event position, not the clamped position just stored.
                stru_5A88C.MouseX = EventProc.V_MOUSE_X;
                stru_5A88C.MouseY = EventProc.V_MOUSE_Y;
                EventProc.V_MOUSE_MOVE_EVENT_PTR = stru_5A88C;
            }
            if ((evt & Core.Mouse.MouseEventEnum.LeftButtonDown) != 0)
            {
                w_ChangeMouseButtonState(2, 4);
            }
            if ((evt & Core.Mouse.MouseEventEnum.LeftButtonUp) != 0)
            {
                w_ChangeMouseButtonState(4, 5);
            }
            if ((evt & Core.Mouse.MouseEventEnum.RightButtonDown) != 0)
            {
                w_ChangeMouseButtonState(8, 6);
            }
            if ((evt & Core.Mouse.MouseEventEnum.RightButtonUp) != 0)
            {
                w_ChangeMouseButtonState(16, 7);
            }
            if ((evt & Core.Mouse.MouseEventEnum.DoubleClick) != 0)
            {
                w_ChangeMouseButtonState(32, 10);
            }
        }

        /// <summary>
        /// Reuses one shared event object for every button event, so w_SetSysEvent must take its
        /// values before the next call overwrites them.
        /// </summary>
        private static void w_ChangeMouseButtonState(ushort senderId, ushort listener)
        {
            V_MOUSE_BUTTON_EVENT.SenderId = senderId;
            V_MOUSE_BUTTON_EVENT.field_2 = listener;
            EventProc.Instance.w_SetSysEvent(V_MOUSE_BUTTON_EVENT);
        }

        /// <summary>
        /// Does nothing when the requested cursor is already shown.
        /// </summary>
        internal static void w_SetMouseCursor(MouseTypes mouseType)
        {
            if (V_CURSOR_INDEX != mouseType)
            {
                V_CURSOR_INDEX = mouseType;
                sub_317B0(V_CURSORS[(int)mouseType]);
            }
        }

        /// <summary>
        /// Copies the cursor's hot spot and image into the active cursor and the mouse layer. The
        /// layer is moved only when its position plus the new hot spot no longer equals the
        /// pointer.
        /// </summary>
        private static void sub_317B0(s_Cursor cursor)
        {
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].w_ExtendDrawAreaIfNeeded();
            VideoProc.V_CURSOR_2.PosX = cursor.PosX;
            VideoProc.V_CURSOR_2.PosY = cursor.PosY;
            VideoProc.V_CURSOR_2.BodyPtr.SizeX = cursor.BodyPtr.SizeX;
            VideoProc.V_CURSOR_2.BodyPtr.SizeY = cursor.BodyPtr.SizeY;
            VideoProc.V_CURSOR_2.BodyPtr.BodyPtr = cursor.BodyPtr.BodyPtr;
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].ImagePtr = cursor.BodyPtr;
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].SizeX = cursor.BodyPtr.SizeX;
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].SizeY = cursor.BodyPtr.SizeY;
            if (VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].PosX + VideoProc.V_CURSOR_2.PosX != V_MOUSE_POSX || VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].PosY + VideoProc.V_CURSOR_2.PosY != V_MOUSE_POSY)
            {
                sub_330A0(V_MOUSE_POSX, V_MOUSE_POSY);
            }
            VideoProc.V_VIDEOLAYERS[V_MOUSE_VIDEOLAYER].w_ExtendDrawAreaIfNeeded();
        }

        /// <summary>
        /// Slot 0 copies the cursor active at start-up; slots 1 to 15 come from resources 266 to
        /// 280, e.g. slot 15 reads 266 + 14 = 280.
        /// </summary>
        internal static void w_InitMouseCursors()
        {
            V_CURSORS[0].PosX = VideoProc.V_CURSOR_CUR.PosX;
            V_CURSORS[0].PosY = VideoProc.V_CURSOR_CUR.PosY;
            V_CURSORS[0].BodyPtr.SizeX = VideoProc.V_CURSOR_CUR.BodyPtr.SizeX;
            V_CURSORS[0].BodyPtr.SizeY = VideoProc.V_CURSOR_CUR.BodyPtr.SizeY;
            V_CURSORS[0].BodyPtr.BodyPtr = VideoProc.V_CURSOR_CUR.BodyPtr.BodyPtr;
            for (int i = 1; i < 16; i++)
            {
                ResourceProc.w_ReadResourceHeader(266 + (i - 1), 0);
                V_CURSORS[i] = ResourceProc.w_ExtractCursor();
            }
            // Setting Empty first makes sure the Arrow request below is not skipped by the
            // equality check in w_SetMouseCursor.
            V_CURSOR_INDEX = MouseTypes.Empty;
            w_SetMouseCursor(MouseTypes.Arrow);
        }

        /// <summary>
        /// Sixteen cursor slots, indexed by MouseTypes and filled by w_InitMouseCursors.
        /// </summary>
        private static s_Cursor[] V_CURSORS = new s_Cursor[]
        {
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor(),
            new s_Cursor()
        };

        /// <summary>
        /// Single shared event object for all button events.
        /// </summary>
        private static s_SysEvent V_MOUSE_BUTTON_EVENT = new s_SysEvent();

        /// <summary>
        /// Shared event object reused for each mouse move.
        /// </summary>
        internal static s_SysEvent stru_5A88C = new s_SysEvent();

        /// <summary>
        /// Cursor currently shown; compared by w_SetMouseCursor to skip redundant changes.
        /// </summary>
        private static MouseTypes V_CURSOR_INDEX;
    }
}
