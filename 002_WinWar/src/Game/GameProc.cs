using System;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.VideoSystem;
using WinWar.Network;

using WinWar.Game.GameObjects;

namespace WinWar.Game
{
    /// <summary>
    /// Runs a level: one cycle a tick until the state leaves e_GameStates_PlayMap.
    /// </summary>
    internal class GameProc : BusinessUnit
    {
        internal static int V_ACTION;
        internal static bool V_IS_INSIDE_GAME_CYCLE;
        internal static short V_PACKET_SPEED;
        internal static int V_PREV_GAME_SPEED;
        /// <summary>
        /// The starting armies of both sides, seven counts a side as the army page edits them;
        /// a game alone starts from a linked game's defaults.
        /// </summary>
        internal static int[] dword_51660 = (int[])MainMenu.Pages.MainMenuControlNetworkConnection.V_DEFAULT_ARMY.Clone();
        internal static Size[] V_SPRITE_SIZE = new Size[52];
        internal static s_Object[] V_TOWN_HALL_PTR = new s_Object[5];
        internal static int[] V_STRUCTS_CNT = new int[5];
        internal static int[] V_STRUCTS_CNT_2 = new int[5];
        internal static int[] V_TOWER_CNT = new int[5];
        internal static int[] V_MILL_CNT = new int[5];
        internal static int[] V_BLACKSMITH_CNT = new int[5];
        internal static int[] V_STABLES_CNT = new int[5];
        internal static int[] V_FARM_CNT = new int[5];
        internal static int[] V_BARRACK_CNT = new int[5];
        internal static int[] V_FOOD = new int[5];
        internal static int[] V_UNITS_CNT = new int[5];
        internal static int[] V_PEASANT_CNT = new int[5];
        internal static int[] V_NEUTRAL_UNIT_CNT = new int[5];
        internal static int[] V_MAGIC_UNIT_CNT = new int[5];

        private NetProc _netProc;
        private EndMissionProc _endMissionPage;
        private ActionProc _actionProc;
        private LeftBarProc _leftBarProc;

        internal GameProc(NetworkSession session, NetProc netProc, EndMissionProc endMissionPage, ActionProc actionProc, LeftBarProc leftBarProc) : base(session)
        {
            _netProc = netProc;
            _endMissionPage = endMissionPage;
            _actionProc = actionProc;
            _leftBarProc = leftBarProc;
        }

        /// <summary>
        /// Runs the level until the state leaves e_GameStates_PlayMap: the input is taken as it
        /// comes, and a game cycle runs every 110 ms less 15 ms a step of game speed.
        /// </summary>
        internal void w_PlayGame()
        {
            V_IS_INSIDE_GAME_CYCLE = true;
            MouseProc.w_SetMouseCursor(MouseTypes.Arrow);
            MouseProc.w_ActivateMouse();
            VideoProc.V_VIDEOLAYERS[22].w_ExtendDrawArea();
            MusicProc.w_LoadMusicResource(LevelProc.V_LEVEL_DATA.MusicId);
            PaletteProc.w_FadeIn(20);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            long nextCycle = 0;
            while (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_PlayMap)
            {
                _session.w_Session_SyncEvents(true);
                if (clock.ElapsedMilliseconds >= nextCycle)
                {
                    nextCycle = clock.ElapsedMilliseconds + 110 - 15 * Math.Min(MainProc.V_PREFERENCES.GameSpeed, 6);
                    w_GameCycle();
                }
                VideoProc.w_ProcessScreenImages();
            }
            PaletteProc.w_FadeOut(20);
            MusicProc.w_UnloadMusic();
            V_IS_INSIDE_GAME_CYCLE = false;
        }

        /// <summary>
        /// One game cycle: the commands of the players, every object and bullet moves on, and the
        /// map, minimap and left bar are drawn again; then the end of the mission is checked.
        /// </summary>
        private void w_GameCycle()
        {
            _netProc.w_ProcessNetwork();
            if (MainProc.V_GAME_MAIN_STATE != e_GameStates.e_GameStates_PlayMap)
            {
                return;
            }
            LevelProc.V_COUNTERS.GameCycles++;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0)
                {
                    w_RegainMana(obj);
                    ActionProc.w_ProcessObject(obj);
                }
            }
            BulletsContainer.w_ProcessBullets();
            LevelProc.SortedList.w_SortList_Sort();
            GameSounds.w_ProcessSelectionTimer();
            PaletteProc.sub_33324();
            VideoProc.V_VIDEOLAYERS[22].w_ExtendDrawArea();
            MinimapProc.w_DrawMinimap();
            _leftBarProc.w_ShowLeftBar();
            _endMissionPage.w_CheckEndMission();
        }

        /// <summary>
        /// A spellcaster gains a point of mana every fourth cycle, up to 255.
        /// </summary>
        internal static void w_RegainMana(s_Object obj)
        {
            if (obj.Type >= 10 && obj.Type <= 13 && obj.Mana < 255 && (LevelProc.V_COUNTERS.GameCycles & 3) == 0)
            {
                obj.Mana++;
            }
        }

        /// <summary>
        /// Frees what the level loaded and hides its screen.
        /// </summary>
        internal void w_GameUnit_Unload()
        {
            V_IS_INSIDE_GAME_CYCLE = false;
            ChatProc.sub_19ED0();
            WinWar.Game.ScreenModes.BuildingMode.w_BuildingMode_Free();
            MinimapProc.sub_257DC();
            LeftBarProc.w_FreeLeftMenuImages();
            SpritesAnimation.w_SpritesAnimation_Free();
            MapResources.w_FreeSprites();
            MapResources.w_FreeMapResources();
            LevelProc.sub_1B074();
            for (int layer = 16; layer <= 22; layer++)
            {
                VideoProc.V_VIDEOLAYERS[layer].Active_old = 0;
            }
        }

        /// <summary>
        /// The game's own random numbers, 0 to 32767, from V_COUNTERS.V_RND_SEED, so that every
        /// network peer and each demo run gets the same sequence. The argument names the caller
        /// and does not change the number.
        /// </summary>
        internal static int w_Random(uint caller)
        {
            LevelProc.V_COUNTERS.V_RND_SEED = LevelProc.V_COUNTERS.V_RND_SEED * 1103515245 + 12345;
            return (int)((LevelProc.V_COUNTERS.V_RND_SEED >> 16) & 0x7FFF);
        }

        /// <summary>
        /// Counts a new object in its player's tallies and in the scores; a structure counts as
        /// finished once it is built.
        /// </summary>
        internal static void w_AddNewObject(s_Object obj)
        {
            CountObject(obj, 1);
            if (!obj.IsStructure())
            {
                ScoreProc.w_Scores_UnitChanged(obj, 1);
            }
            else if ((obj.Flags & ObjectFlags.AlreadyProduced) != 0)
            {
                ScoreProc.w_BuildingCreated(obj, 1);
            }
            if ((obj.Type == 40 || obj.Type == 41) && V_TOWN_HALL_PTR[obj.PlayerId] == null)
            {
                V_TOWN_HALL_PTR[obj.PlayerId] = obj;
                LevelProc.V_COUNTERS.TownHallPos[obj.PlayerId].X = obj.MapX;
                LevelProc.V_COUNTERS.TownHallPos[obj.PlayerId].Y = obj.MapY;
            }
        }

        /// <summary>
        /// Adds delta to the tallies of the object's player that its type counts in: units,
        /// peasants, spellcasters and the others; structures and each kind
        /// that the menus check, and the food that farms (4) and town halls (1) give.
        /// </summary>
        internal static void CountObject(s_Object obj, int delta)
        {
            int player = obj.PlayerId;
            int type = obj.Type;
            if (type < 32)
            {
                V_UNITS_CNT[player] += delta;
                if (type == 2 || type == 3)
                {
                    V_PEASANT_CNT[player] += delta;
                }
                else if (type >= 10 && type <= 13)
                {
                    V_MAGIC_UNIT_CNT[player] += delta;
                }
                else if (type >= 16)
                {
                    V_NEUTRAL_UNIT_CNT[player] += delta;
                }
                return;
            }
            V_STRUCTS_CNT[player] += delta;
            switch (type & ~1)
            {
                case 32:
                    V_FARM_CNT[player] += delta;
                    V_FOOD[player] += 4 * delta;
                    break;
                case 34:
                    V_BARRACK_CNT[player] += delta;
                    break;
                case 38:
                    V_TOWER_CNT[player] += delta;
                    break;
                case 40:
                    V_FOOD[player] += delta;
                    break;
                case 42:
                    V_MILL_CNT[player] += delta;
                    break;
                case 44:
                    V_STABLES_CNT[player] += delta;
                    break;
                case 46:
                    V_BLACKSMITH_CNT[player] += delta;
                    break;
            }
        }

        /// <summary>
        /// A unit of the player answers an order.
        /// </summary>
        internal static void w_MakeConfirmationSound(s_Object obj)
        {
            if (obj != null && obj.PlayerId == 0 && obj.Type < ObjectTypes.Mud)
            {
                SoundProc.w_DoObjectSound(e_Phrases.e_Phrases_Hello, obj);
            }
        }

        /// <summary>
        /// Puts the objects already in the pool, as a saved game has them, in the draw order (but
        /// those inside a building) and in the players' tallies.
        /// </summary>
        internal static void sub_2D058()
        {
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0)
                {
                    if ((obj.Flags & ObjectFlags.IsInside) == 0)
                    {
                        LevelProc.SortedList.w_SortList_Add(obj);
                    }
                    w_AddNewObject(obj);
                }
            }
        }
    }
}
