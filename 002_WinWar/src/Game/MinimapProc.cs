/*
 * Drives the side-panel minimap, which shows either a 64x64 map overview or one of three text
 * panels (unit and building counts, gold and lumber harvested, score with rank and briefing).
 * w_InitwMinimap must run first: it registers the map image on video layer 17 and the text image
 * on layer 16, then picks the level's score limits. Each frame w_DrawMinimap calls the drawer for
 * V_MINIMAP_MODE, and only when that drawer reports a redraw does it swap the active layer and
 * recompose the minimap rectangle. Text modes share the cached counters word_5A0C0..word_5A0CA to
 * spot changes. Clicking the panel returns to map mode and scrolls the map to follow the cursor.
 */
using System;

using WinWar.Core.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.Core;
using WinWar.Core.WIP;
using WinWar.Core.WIP.Core.InputHandlers;

namespace WinWar.Game
{
    internal class MinimapProc: BaseInput
    {
        /// <summary>
        /// Screen area of the minimap (left 3, top 6, 64x64, right 66, bottom 69), used to confine
        /// the mouse and convert cursor positions to map cells; V_MINIMAP_RECT2 holds the same
        /// values and is used as the drawing offset inside the map image.
        /// </summary>
        internal static s_ImageRectangle V_MINIMAP_RECT = new s_ImageRectangle();
        internal static s_ImageRectangle V_MINIMAP_RECT2 = new s_ImageRectangle();
        /// <summary>
        /// Map overview image on layer 17; V_MINIMAP_IMG is the text panel on layer 16, and
        /// V_MINIMAP_COPY_IMG is its untouched clone, copied back before each text redraw.
        /// </summary>
        private static WarImage V_MINIMAP_COPY_IMG_0 = new WarImage();
        private static WarImage V_MINIMAP_IMG = new WarImage();
        private static WarImage V_MINIMAP_COPY_IMG = new WarImage();
        
        internal static ListenerDelegate V_MINIMAP_CLICK_PROC_TMP;
        
        /// <summary>
        /// Current mode 0..3; V_MINIMAP_MODE_PREV is the last mode actually drawn, so a mismatch
        /// forces the next drawer to redraw.
        /// </summary>
        private static int V_MINIMAP_MODE = 0;
        private static int V_MINIMAP_MODE_PREV = 0;
        
        /// <summary>
        /// Indexed by mode; each drawer gets the mode-changed flag and returns true only if it
        /// redrew its image.
        /// </summary>
        private static BoolBoolDelegate[] V_DRAW_MINIMAP_PROC = {
            w_DrawMinimapMode0
            , w_DrawMinimapMode1
            , w_DrawMinimapMode2
            , w_DrawMinimapMode3
        };

        /// <summary>
        /// Indexed by PlayerId: index 0 green, 1 to 3 red, 4 gray, 5 black.
        /// </summary>
        internal static e_Colors[] V_MINIMAP_COLORS = {
            e_Colors.e_Colors_Green
            , e_Colors.e_Colors_Red
            , e_Colors.e_Colors_Red
            , e_Colors.e_Colors_Red
            , e_Colors.e_Colors_Gray
            , e_Colors.e_Colors_Black
        };

        /// <summary>
        /// Indexed by the level index computed in w_InitwMinimap; the last entry is also the
        /// fallback for out-of-range levels.
        /// </summary>
        private static int[] V_SCORES_MAX = { 1800, 2600, 3400, 4200, 5000, 5400, 6200, 7000, 9800, 11800, 11900, 30000 };

        private static int[] V_LEVEL_SCORE_BONUSES = { 0x32, 0x32, 0x32, 0x12C, 0x32, 0x32, 0x37, 0x1F4, 0x32, 0x32, 0x32, 0x32 };
        /// <summary>
        /// Byte offset in the map image where the background's first row starts (set to 435).
        /// </summary>
        private static int word_599F8 = 0;
        /// <summary>
        /// Countdown in mode 0 draw calls; when it reaches zero the map is redrawn even if the view
        /// has not scrolled.
        /// </summary>
        private static int word_599FA = 0;
        private static int V_PREV_SCROLL_X = 0;
        private static int V_PREV_SCROLL_Y = 0;

        /// <summary>
        /// Values shown by the last text redraw; modes 1 to 3 reuse these slots for different data,
        /// which is harmless because a mode switch always forces a redraw.
        /// </summary>
        private static uint word_5A0C0 = 0;
        private static uint word_5A0C2 = 0;
        private static uint word_5A0C4 = 0;
        private static uint word_5A0C6 = 0;
        private static uint word_5A0C8 = 0;
        private static uint word_5A0CA = 0;


        internal static void w_InitwMinimap()
        {
            V_MINIMAP_MODE = 0;
            V_MINIMAP_MODE_PREV = 0;
            w_RegisterMinimapCopyImgScr();
            VideoProc.w_RegisterScreenImage(ref V_MINIMAP_IMG, 16, 230 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, Core.Core.GraphicStats.V_MINIMAP_IMG_RECT, VideoProc.w_ImageOverImage);
            V_MINIMAP_IMG.w_CloneImage(V_MINIMAP_COPY_IMG);
            // The text layer starts hidden, so the map layer shows until the first redraw sets the
            // layers.
            VideoProc.V_VIDEOLAYERS[16].Active_old = 0;
            ScoreProc.word_5A0CE = 2500;
            // Two level ids share one index and integer division truncates toward zero: id 119 or
            // 120 gives 0, 121 gives 1, 141 gives 10, 143 gives 12 and is clamped to 11. Id 118
            // gives -1/2 = 0, not -1.
            int levelIdx = (LevelProc.V_COUNTERS.V_CUR_LEVEL_ID - 119) / 2;
            if (levelIdx < 0 || levelIdx > 11)
            {
                levelIdx = 11;
            }
            ScoreProc.V_CUR_LEVEL_SCORES_MAX = V_SCORES_MAX[levelIdx];
            ScoreProc.V_CUR_LEVEL_SCORE_BONUS = V_LEVEL_SCORE_BONUSES[levelIdx];
        }

        private static void w_RegisterMinimapCopyImgScr()
        {
            VideoProc.w_RegisterScreenImage(ref V_MINIMAP_COPY_IMG_0, 17, 226 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, Core.Core.GraphicStats.V_MINIMAP_IMG_RECT, VideoProc.w_ImageOverImage);
            // The left-click handler that MouseMove installs; it switches back to map mode and
            // starts scroll-by-minimap.
            V_MINIMAP_CLICK_PROC_TMP = sub_1EFA4;
            V_MINIMAP_RECT2.Width = 64;
            V_MINIMAP_RECT2.Height = 64;
            V_MINIMAP_RECT2.Left = 3;
            V_MINIMAP_RECT2.Top = 6;
            word_599F8 = 435;
            V_MINIMAP_RECT.Left = 3;
            V_MINIMAP_RECT.Top = 6;
            V_MINIMAP_RECT.Width = 64;
            V_MINIMAP_RECT.Height = 64;
            V_MINIMAP_RECT2.Right = 66;
            V_MINIMAP_RECT2.Bottom = 69;
            V_MINIMAP_RECT.Right = 66;
            V_MINIMAP_RECT.Bottom = 69;
            word_599FA = 40;
        }

        /// <summary>
        /// Releases all three images registered by w_InitwMinimap.
        /// </summary>
        internal static void sub_257DC()
        {
            sub_1EC60();
            V_MINIMAP_IMG.w_FreeImage();
            V_MINIMAP_COPY_IMG.w_FreeImage();
        }

        private static void sub_1EC60()
        {
            V_MINIMAP_COPY_IMG_0.w_FreeImage();
        }

        internal static void w_DrawMinimap()
        {
            // If the drawer returns false, PREV is not updated, so modeChanged stays true and the
            // drawer is asked again on the next call.
            bool modeChanged = V_MINIMAP_MODE == V_MINIMAP_MODE_PREV ? false : true;
            if (V_DRAW_MINIMAP_PROC[V_MINIMAP_MODE](modeChanged))
            {
                V_MINIMAP_MODE_PREV = V_MINIMAP_MODE;
                if (V_MINIMAP_MODE == 0)
                {
                    VideoProc.V_VIDEOLAYERS[16].Active_old = 0;
                    VideoProc.V_VIDEOLAYERS[17].Active_old = 1;
                }
                else
                {
                    VideoProc.V_VIDEOLAYERS[16].Active_old = 1;
                    VideoProc.V_VIDEOLAYERS[17].Active_old = 0;
                }

                // V_DRAW_AREA is narrowed to the minimap while screen images are recomposed, so
                // only that region is redrawn, then restored for other callers.
                var drawRect = new s_ImageRectangle();
                drawRect.Assign(VideoProc.V_DRAW_AREA);

                VideoProc.V_DRAW_AREA.Assign(Core.Core.GraphicStats.V_MINIMAP_IMG_RECT);
                VideoProc.w_ProcessScreenImages();

                VideoProc.V_DRAW_AREA.Assign(drawRect);
            }
        }

        /// <summary>
        /// Redraws when the mode just changed, when the countdown runs out or when the view
        /// scrolled; for example after a redraw, 39 unchanged calls return false and the 40th
        /// redraws. Nothing is drawn before four game cycles have passed.
        /// </summary>
        private static bool w_DrawMinimapMode0(bool modeChanged)
        {
            if (!modeChanged)
            {
                word_599FA--;
                if (word_599FA != 0 && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X == V_PREV_SCROLL_X && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y == V_PREV_SCROLL_Y)
                {
                    return false;
                }
            }
            if (LevelProc.V_COUNTERS.GameCycles < 4)
            {
                return false;
            }
            
            word_599FA = 40;
            V_PREV_SCROLL_X = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            V_PREV_SCROLL_Y = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            ParamsContainer.V_IMAGE_PTR = V_MINIMAP_COPY_IMG_0;
            
            w_DrawMinimapBackground();
            
            // Walks 200 object slots, skipping inactive objects, objects inside something, and
            // objects with bit 256 set in BuildingFlags_old.
            for (int i = 0; i < 200; i++)
            {
                var obj = LevelProc.V_OBJECTS_PTR[i];
                if ((obj.Flags & ObjectFlags.Inactive207) == 0 && (obj.Flags & ObjectFlags.IsInside) == 0 && (obj.BuildingFlags_old & 256) == 0)
                {
                    // Objects with a nonzero InvisibleCounter still show if they belong to player
                    // 0.
                    if (obj.InvisibleCounter == 0 || obj.PlayerId == 0)
                    {
                        // The first town hall entry is drawn in colour 221 instead of its owner's
                        // colour.
                        if (obj == GameProc.V_TOWN_HALL_PTR[0])
                        {
                            GraphProc.V_DRAW_COLOR = 221;
                        }
                        else
                        {
                            GraphProc.V_DRAW_COLOR = (byte)V_MINIMAP_COLORS[obj.PlayerId];
                        }
                        // Map coordinates map one to one onto minimap pixels, shifted by the panel
                        // offset; the filled size comes from the object type's size.
                        int drawX = obj.MapX + V_MINIMAP_RECT2.Left;
                        int drawY = obj.MapY + V_MINIMAP_RECT2.Top;
                        GraphProc.w_DrawRectFill(drawX, drawY, ObjectStats.V_SIZE[obj.Type].X, ObjectStats.V_SIZE[obj.Type].Y);
                    }
                }
            }
            // The viewport outline is 15x11 cells at the current scroll position, drawn after
            // objects so it stays on top.
            int x = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + V_MINIMAP_RECT2.Left;
            int y = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + V_MINIMAP_RECT2.Top;
            GraphProc.V_DRAW_COLOR = 219;
            GraphProc.w_DrawRect(x, y, 15, 11);
            return true;
        }

        private static bool w_DrawMinimapMode1(bool modeChanged)
        {
            // Redraws on a mode switch or when any of player 0's six counters differs from the
            // cached value.
            if (modeChanged || (word_5A0C0 != GameProc.V_UNITS_CNT[0] || word_5A0C6 != GameProc.V_STRUCTS_CNT_2[0] || word_5A0C2 != LevelProc.V_COUNTERS.UnitsDestroyedCnt[0] || word_5A0C8 != LevelProc.V_COUNTERS.StructuresDestroyedCnt[0] || word_5A0C4 != LevelProc.V_COUNTERS.V_UNITS_KILLED[0] || word_5A0CA != LevelProc.V_COUNTERS.V_STRUCTS_DESTROYED[0]))
            {
                word_5A0C0 = (uint)GameProc.V_UNITS_CNT[0];
                word_5A0C6 = (uint)GameProc.V_STRUCTS_CNT_2[0];
                word_5A0C2 = LevelProc.V_COUNTERS.UnitsDestroyedCnt[0];
                word_5A0C8 = LevelProc.V_COUNTERS.StructuresDestroyedCnt[0];
                word_5A0C4 = LevelProc.V_COUNTERS.V_UNITS_KILLED[0];
                word_5A0CA = LevelProc.V_COUNTERS.V_STRUCTS_DESTROYED[0];
                sub_253CC(String.Format("active\n men: \t{0}\n blgd:\t{1}\ndead\n men: \t{2}\n blgd:\t{3}\nkilled\n men: \t{4}\n blgd:\t{5}", word_5A0C0, word_5A0C6, word_5A0C2, word_5A0C8, word_5A0C4, word_5A0CA));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the clean text background back byte by byte so old text is erased, then prints
        /// the new text at (6,6) in font 2, colour 243.
        /// </summary>
        private static void sub_253CC(string text)
        {
            for (int i = 0; i < V_MINIMAP_IMG.BodyPtr.Size; i++)
            {
                V_MINIMAP_IMG.BodyPtr[i] = V_MINIMAP_COPY_IMG.BodyPtr[i];
            }
            ParamsContainer.V_IMAGE_PTR = V_MINIMAP_IMG;
            TextProc.V_CUR_FONT_PTR = TextProc.V_FONT_2;
            TextProc.w_SetTextColor(243);
            TextProc.word_5543E = 1;
            TextProc.w_PrintString(6, 6, text);
            TextProc.word_5543E = 0;
        }

        private static bool w_DrawMinimapMode2(bool modeChanged)
        {
            // Reuses word_5A0C0 for gold and word_5A0C4 for lumber.
            if (modeChanged || (word_5A0C0 != LevelProc.V_COUNTERS.V_TOTAL_GOLD_MINED[0] || word_5A0C4 != LevelProc.V_COUNTERS.V_TOTAL_LUMBER_CROPPED[0]))
            {
                word_5A0C0 = LevelProc.V_COUNTERS.V_TOTAL_GOLD_MINED[0];
                word_5A0C4 = LevelProc.V_COUNTERS.V_TOTAL_LUMBER_CROPPED[0];
                sub_253CC(String.Format("gold\n harvested\n {0}\n\nlumber\n harvested\n {1}\n", word_5A0C0, word_5A0C4));
                return true;
            }
            return false;
        }

        private static bool w_DrawMinimapMode3(bool modeChanged)
        {
            if (modeChanged || (LevelProc.V_COUNTERS.V_PLAYER_SCORES[0] != word_5A0C0))
            {
                word_5A0C0 = LevelProc.V_COUNTERS.V_PLAYER_SCORES[0];
                var rankName = ScoreProc.w_GetRankName();
                var briefingText = string.Empty;
                // A zero BriefingPtr means no briefing; the panel then shows only score and rank.
                if(LevelProc.V_LEVEL_DATA.BriefingPtr != 0)
                {
                    briefingText = LevelProc.V_LEVEL_DATA.ReadString(LevelProc.V_LEVEL_DATA.BriefingPtr);
                }
                sub_253CC(String.Format("score:\n {0}\n{1}\n\n{2}", word_5A0C0, rankName, briefingText));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one palette byte per cell, 64 bytes per row, starting at word_599F8.
        /// </summary>
        private static void w_DrawMinimapBackground()
        {
            bool cheatAll = (LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_SallyShears) != 0;
            V_MINIMAP_COPY_IMG_0.BodyPtr.Position = word_599F8;
            for (int y = 0; y < 64; y++)
            {
                for (int x = 0; x < 64; x++)
                {
                    int colorIdx = 0;

                    // Each cell's visibility entry is 16 bits at (y*64+x)*2; any of the low five
                    // bits set gives colour 96, unless the SallyShears cheat flag is on, which
                    // shows every tile.
                    if (!cheatAll && (LevelProc.V_MAP_VISIBILITY.ReadUInt16((y * 64 + x) * 2) & 0x1f) != 0)
                    {
                        colorIdx = 96;
                    }
                    else
                    {
                        // The low 11 bits pick a tile; its 32-bit entry at tileIdx*8 is masked
                        // with 0xFFE0 and doubled to a byte offset into dword_58570, whose byte at
                        // offset 63 is the colour.
                        int tileIdx = LevelProc.V_MAP_TILES[x, y] & 0x7FF;
                        tileIdx = (MapResources.dword_5858C.ReadInt32(tileIdx * 8) & 0xFFE0) * 2;
                        colorIdx = MapResources.dword_58570.ReadByte(tileIdx + 63);
                    }
                    V_MINIMAP_COPY_IMG_0.BodyPtr.WriteByte((byte)colorIdx);
                }
                // Skips the rest of the image row so the next 64 bytes start one row down.
                V_MINIMAP_COPY_IMG_0.BodyPtr.Position += V_MINIMAP_COPY_IMG_0.SizeX - 64;
            }

        }

        /// <summary>
        /// Switches to map mode, confines the mouse to the minimap, routes listeners 7 and 5 to
        /// sub_1EF40 and 3 to sub_1EF48, then scrolls once at once to the click position.
        /// </summary>
        internal static void sub_1EFA4(s_SysEvent sysEvent)
        {
            w_SetMinimapMode(0);
            MainProc.w_SetupMouseSizeLimit(V_MINIMAP_RECT.Left, V_MINIMAP_RECT.Right, V_MINIMAP_RECT.Bottom, V_MINIMAP_RECT.Top);
            EventProc.Instance.V_INPUT_LISTENERS[7] = sub_1EF40;
            EventProc.Instance.V_INPUT_LISTENERS[5] = sub_1EF40;
            EventProc.Instance.V_INPUT_LISTENERS[3] = sub_1EF48;
            sub_1EF48(null);
        }

        private static void sub_1EF40(s_SysEvent sysEvent)
        {
            InputHandler.sub_1A328(sysEvent);
        }

        /// <summary>
        /// Clamps a negative input to 0 before subtracting the panel offset; otherwise subtracts it
        /// and caps at the panel size. Example: x 40 gives 37, x 100 gives 97, capped to 63.
        /// </summary>
        internal static void w_AdjustPositionToMinimap(ref int x, ref int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            else
            {
                x = x - V_MINIMAP_RECT.Left;
                if (x >= V_MINIMAP_RECT.Width)
                {
                    x = V_MINIMAP_RECT.Width - 1;
                }
            }
            if (y < 0)
            {
                y = 0;
            }
            else
            {
                y = y - V_MINIMAP_RECT.Top;
                if (y >= V_MINIMAP_RECT.Height)
                {
                    y = V_MINIMAP_RECT.Height - 1;
                }
            }
        }

        private static void sub_1EF48(s_SysEvent sysEvent)
        {
            // Subtracting 7 and 5, about half the 15x11 viewport, centres the view on the cursor:
            // mouse (50, 40) gives (43, 35), then cell (40, 29).
            int x = MouseProc.V_MOUSE_SCREEN_X - 7;
            int y = MouseProc.V_MOUSE_SCREEN_Y - 5;
            w_AdjustPositionToMinimap(ref x, ref y);
            // Scrolls only when the cell actually differs from the current scroll position.
            if (x != LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X || y != LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y)
            {
                ScrollProc.w_SetMapScrollPos(x, y);
            }
        }

        internal static void w_SetMinimapMode(int mode)
        {
            // Values above 3 become 3.
            if (mode > 3)
            {
                mode = 3;
            }
            V_MINIMAP_MODE = mode;
        }




        /// <summary>
        /// Returns the minimap image rectangle as this input handler's area.
        /// </summary>
        protected override s_ImageRectangle GetBorders()
        {
            return Core.Core.GraphicStats.V_MINIMAP_IMG_RECT;
        }

        public override void MouseMove(InputContext context)
        {
            // While the cursor is over the minimap, left click uses V_MINIMAP_CLICK_PROC_TMP and
            // right click calls sub_1EFA4 directly; the cursor shape comes from the scroll code.
            context.V_LEFT_CLICK_PROC_PTR = V_MINIMAP_CLICK_PROC_TMP;
            context.V_RIGHT_CLICK_PROC_PTR = sub_1EFA4;
            context.MouseType = ScrollProc.w_GetScrollMouseType(false);
        }
    }
}
