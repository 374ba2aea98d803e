/*
 * Tracks the map scroll position in tiles and works out the mouse cursor for the map view. Scroll
 * requests from screen edges, from keys and from a mouse-offset key pass through w_ScrollByMouse,
 * which throttles them by the clock and by speed-based countdowns, then moves
 * LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X/Y and redraws only the rows or columns that come into
 * view. V_MAP_SCROLL_X2/Y2 hold the position already drawn, so the scroll routines step them one
 * tile at a time until they match, while w_SetMapScrollPos sets both at once and redraws the whole
 * window. w_GetMapMouseType then hit-tests objects under the cursor, picks a cursor for the
 * current mode and stores the hit in V_OBJ_UNDER_CURSOR.
 */
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Game.ScreenModes;
using WinWar.WIP.Game;

namespace WinWar.Game
{
    public class ScrollProc : BusinessUnitLight
    {
        /// <summary>
        /// Largest allowed scroll in tiles; it stays 0 until w_SetupScrollMax runs, which pins
        /// scrolling at the origin.
        /// </summary>
        private static short V_MAP_SCROLL_X_MAX = 0;

        private static short V_MAP_SCROLL_Y_MAX = 0;

        /// <summary>
        /// Scroll column already drawn; the left and right scroll routines step it toward
        /// V_MAP_SCROLL_X, drawing one column per step.
        /// </summary>
        private static int V_MAP_SCROLL_X2 = 0;

        private static int V_MAP_SCROLL_Y2 = 0;

        /// <summary>
        /// Clock reading of the last processed scroll step in w_ScrollByMouse.
        /// </summary>
        private static int prevTime;

        /// <summary>
        /// Countdown of calls until the keyboard is next sampled; reloaded from word_53270.
        /// </summary>
        private static int word_53284 = 5;

        /// <summary>
        /// Flips on each keyboard sample, so the mouse-offset key in sub_25820 acts on every other
        /// sample.
        /// </summary>
        private static bool word_53286 = false;

        /// <summary>
        /// Set to 1 when the latest processed step asked for movement, otherwise 0.
        /// </summary>
        private static int word_5A0E2;

        /// <summary>
        /// Calls left before mouse scrolling may move again; while it is nonzero sub_25970 zeroes
        /// the step. Both setters reset it to 0.
        /// </summary>
        private static int word_5A0E0;

        /// <summary>
        /// Scroll mode flags set by w_SetClickScroll and w_SetTargetScroll; with neither set,
        /// sub_25970 zeroes every mouse step.
        /// </summary>
        public static bool byte_5A0E5;

        private static bool byte_5A0E4;

        // byte_532F8
        private static MouseTypes[] V_SCROLL_CURSORS =
        {
            MouseTypes.LeftUp,
            MouseTypes.Up,
            MouseTypes.RightUp,
            MouseTypes.Left,
            MouseTypes.Arrow,
            MouseTypes.Right,
            MouseTypes.LeftDown,
            MouseTypes.Down,
            MouseTypes.RightDown,
            MouseTypes.Wait,
        };

        // byte_5325C
        private static int[] word_5325C =
        {
            30,
            20,
            10,
            5,
            2
        };

        // byte_53266
        private static int[] word_53266 =
        {
            10,
            5,
            3,
            2,
            1
        };

        // byte_53270
        private static int[] word_53270 =
        {
            10,
            5,
            3,
            2,
            1
        };

        /// <summary>
        /// Object found under the cursor by w_GetMapMouseType, or null; w_GetScrollMouseType clears
        /// it.
        /// </summary>
        public static s_Object V_OBJ_UNDER_CURSOR = null;

        /// <summary>
        /// payproc
        /// </summary>
        public ScrollProc(EventProc eventManager) : base(eventManager)
        {
        }

        /// <summary>
        /// sub_25DE0
        /// </summary>
        public static MouseTypes w_GetMouseType()
        {
            // A zero step means no edge scrolling, though keyboard sampling in w_ScrollByMouse
            // still runs; the hit test may then replace the returned cursor.
            MouseTypes mouseCursor = w_ScrollByMouse(0, 0);
            w_GetMapMouseType(ref mouseCursor);
            return mouseCursor;
        }

        /// <summary>
        /// sub_25E90_getcursor
        /// </summary>
        internal static MouseTypes w_GetScrollMouseType(bool autoScroll)
        {
            MouseTypes mouseCursor = MouseTypes.Arrow;
            if (autoScroll)
            {
                int x = 0;
                // Each axis gives -1, 0 or 1; a direction is chosen only if the scroll is not
                // already at that bound, so at the map edge the cursor stays a plain arrow.
                // Example: mouse x 5 with scroll x 0 keeps x at 0.
                if (MouseProc.V_MOUSE_SCREEN_X <= 8 && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X > 0)
                {
                    x = -1;
                }
                else if (MouseProc.V_MOUSE_SCREEN_X >= 311 && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X < V_MAP_SCROLL_X_MAX)
                {
                    x = 1;
                }

                int y = 0;
                if (MouseProc.V_MOUSE_SCREEN_Y <= 8 && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y > 0)
                {
                    y = -1;
                }
                else if (MouseProc.V_MOUSE_SCREEN_Y >= 191 && LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y < V_MAP_SCROLL_Y_MAX)
                {
                    y = 1;
                }

                mouseCursor = w_ScrollByMouse(x, y);
            }
            else
            {
                // With auto scroll off the step is zero, but the clock and keyboard handling still
                // run.
                mouseCursor = w_ScrollByMouse(0, 0);
            }

            // No hit test is done here, so any object kept from an earlier w_GetMouseType call is
            // dropped.
            V_OBJ_UNDER_CURSOR = null;
            return mouseCursor;
        }

        /// <summary>
        /// sub_25A50_calc
        /// </summary>
        internal static void w_SetupScrollMax()
        {
            V_MAP_SCROLL_X_MAX = 49;
            V_MAP_SCROLL_Y_MAX = 53;
        }

        /// <summary>
        /// sub_25A80
        /// </summary>
        internal static void w_SetMapCenterScrollPos(int x, int y)
        {
            // Offsets 7 and 5 place the cell at that column and row of the 15-column, 11-row
            // window the redraw code covers; cell (30, 20) gives scroll (23, 15), and cell (3, 2)
            // clamps to (0, 0).
            w_SetMapScrollPos(x - 7, y - 5);
        }

        /// <summary>
        /// sub_25B20
        /// </summary>
        internal static void w_SaveMapPlace(int index)
        {
            // The index is not checked here and must lie within SavedPlaces.
            LevelProc.V_COUNTERS.SavedPlaces[index].X = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            LevelProc.V_COUNTERS.SavedPlaces[index].Y = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
        }

        /// <summary>
        /// sub_25B80
        /// </summary>
        internal static void w_GoToMapPlace(int index)
        {
            // Going through w_SetMapScrollPos re-applies the clamps and redraws the view.
            w_SetMapScrollPos(LevelProc.V_COUNTERS.SavedPlaces[index].X, LevelProc.V_COUNTERS.SavedPlaces[index].Y);
        }

        /// <summary>
        /// sub_25C30_scorll
        /// </summary>
        public static void w_SetMapScrollPos(int x, int y)
        {
            // Clamps to 0..max; x = 60 becomes 49 once w_SetupScrollMax has run.
            if (x < 0)
            {
                x = 0;
            }
            else if (x > V_MAP_SCROLL_X_MAX)
            {
                x = V_MAP_SCROLL_X_MAX;
            }

            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X = (short)x;
            // The drawn position is set to match, so the step-wise scroll routines have nothing to
            // catch up.
            V_MAP_SCROLL_X2 = (short)x;

            if (y < 0)
            {
                y = 0;
            }
            else if (y > V_MAP_SCROLL_Y_MAX)
            {
                y = V_MAP_SCROLL_Y_MAX;
            }

            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y = (short)y;
            V_MAP_SCROLL_Y2 = (short)y;

            // A jump can't reuse drawn rows, so all 11 rows are redrawn at the new position.
            for (int i = 0; i < 11; i++)
            {
                MapResources.w_DrawMapRow(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X, LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + i);
            }
        }

        /// <summary>
        /// sub_25EF0
        /// </summary>
        private static void w_GetMapMouseType(ref MouseTypes mouseType)
        {
            // Scroll is in 16-pixel tiles; the mouse becomes a map pixel by adding its screen
            // position, less 72 and 12, to the scroll origin.
            int scroll_map_x = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X * 16;
            int scroll_map_y = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 16;
            int xx = scroll_map_x + MouseProc.V_MOUSE_SCREEN_X - 72;
            int yy = scroll_map_y + MouseProc.V_MOUSE_SCREEN_Y - 12;
            // Scans 200 object slots; the first hit wins, so earlier slots take priority where
            // objects overlap.
            for (int i = 0; i < 200; i++)
            {
                s_Object obj = LevelProc.V_OBJECTS_PTR[i];
                // Objects with any Super_20F flag or bit 0x100 of BuildingFlags_old can't be
                // hovered.
                if ((obj.Flags & ObjectFlags.Super_20F) != ObjectFlags.None || (obj.BuildingFlags_old & 0x100) != 0)
                {
                    continue;
                }

                int width = ObjectStats.V_PIXEL_SIZE[obj.Type].X;
                int height = ObjectStats.V_PIXEL_SIZE[obj.Type].Y;
                int distance = obj.PosX - scroll_map_x;
                // 240 and 176 pixels are 15 and 11 tiles, the window size, so objects wholly
                // outside the view are skipped before the exact test.
                if (distance > 240 || (distance + width) < 0)
                {
                    continue;
                }

                // ebx:16
                distance = obj.PosY - scroll_map_y;
                if (distance > 176 || (height + distance) < 0)
                {
                    continue;
                }

                // Inclusive box test: a point exactly on the right or bottom edge still counts.
                if ((xx - obj.PosX) <= width && (xx - obj.PosX) >= 0 && (yy - obj.PosY) >= 0 && (yy - obj.PosY) <= height)
                {
                    if (BuildingMode.w_IsBuildingMode())
                    {
                        mouseType = MouseTypes.Arrow;
                    }
                    else if (TargetMode.w_IsTargetMode())
                    {
                        // Player 0 shows green, player 4 yellow and any other player red.
                        if (obj.PlayerId == 0)
                        {
                            mouseType = MouseTypes.TargetGreen;
                        }
                        else if (obj.PlayerId != 4)
                        {
                            mouseType = MouseTypes.TargetRed;
                        }
                        else
                        {
                            mouseType = MouseTypes.TargetYellow;
                        }
                    }
                    else
                    {
                        mouseType = MouseTypes.Info;
                    }

                    V_OBJ_UNDER_CURSOR = obj;
                    return;
                }
            }

            // On a miss the cursor passed in is left unchanged.
            V_OBJ_UNDER_CURSOR = null;
        }

        /// <summary>
        /// sub_25FA0
        /// </summary>
        private static MouseTypes w_ScrollByMouse(int x, int y)
        {

            //0 1 2
            //3 4 5
            //6 7 8

            int index = ((y + 1) * 3) + x;
            // For steps of -1..1 the index runs from -1 to 7, and the +1 maps it to 0..8 of the
            // grid; step (0, 0) gives entry 4, the arrow, and step (-1, -1) gives entry 0.
            MouseTypes mouseTypes = V_SCROLL_CURSORS[index + 1];
            if (mouseTypes == MouseTypes.None)
            {
                mouseTypes = Selection.V_ACTION_MOUSE_CURSOR;
            }

            int time = SystemProc.j___clock_();
            // Scrolling proceeds only when the clock has moved on by more than 1 since the last
            // step; otherwise only the cursor is returned.
            if ((time - prevTime) > 1)
            {
                prevTime = time;
                if (x != 0 || y != 0)
                {
                    word_5A0E2 = 1;
                }
                else
                {
                    word_5A0E2 = 0;
                }

                Point point = new Point((short)x, (short)y);

                // sub_25970 applies the mouse scroll delay to the step, and sub_25820 adds
                // keyboard scrolling unless DemoProc.word_5942E is set.
                sub_25970(point);

                if (DemoProc.word_5942E == 0)
                {
                    sub_25820(point);
                }

                // Negative Y scrolls up and positive Y down by its magnitude; X is handled the
                // same way for left and right.
                if (point.Y < 0)
                {
                    w_ScrollMapUp(-point.Y);
                }
                else if (point.Y > 0)
                {
                    w_ScrollMapDown(point.Y);
                }

                if (point.X < 0)
                {
                    w_ScrollMapLeft(-point.X);
                }
                else if (point.X > 0)
                {
                    w_ScrollMapRight(point.X);
                }
            }

            return mouseTypes;
        }

        /// <summary>
        /// sub_25C90
        /// </summary>
        private static void w_ScrollMapUp(int rows)
        {
            // Clamp first, then catch the drawn row up one step at a time, drawing each row that
            // appears at the top.
            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y -= (short)rows;
            if (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y < 0)
            {
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y = 0;
            }

            while (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y != V_MAP_SCROLL_Y2)
            {
                V_MAP_SCROLL_Y2--;
                sub_12564(V_MAP_SCROLL_Y2);
            }
        }

        /// <summary>
        /// sub_25D00
        /// </summary>
        private static void w_ScrollMapDown(int rows)
        {
            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y += (short)rows;
            if (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y > V_MAP_SCROLL_Y_MAX)
            {
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y = V_MAP_SCROLL_Y_MAX;
            }

            while (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y != V_MAP_SCROLL_Y2)
            {
                // The row entering at the bottom is 11 below the drawn top. Example: Y2 10 moving
                // to 12 draws rows 21 and 22.
                sub_12564(V_MAP_SCROLL_Y2 + 11);
                V_MAP_SCROLL_Y2++;
            }
        }

        /// <summary>
        /// sub_24E00
        /// </summary>
        private static void w_ScrollMapLeft(int columns)
        {
            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X -= (short)columns;
            if (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X < 0)
            {
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X = 0;
            }

            while (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X != V_MAP_SCROLL_X2)
            {
                // The drawn column is stepped first, so the column drawn is the new leftmost one.
                V_MAP_SCROLL_X2--;
                sub_12594(V_MAP_SCROLL_X2);
            }
        }

        /// <summary>
        /// sub_25D70
        /// </summary>
        private static void w_ScrollMapRight(int columns)
        {
            LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X += (short)columns;
            if (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X > V_MAP_SCROLL_X_MAX)
            {
                LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X = V_MAP_SCROLL_X_MAX;
            }

            while (LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X != V_MAP_SCROLL_X2)
            {
                // The column entering on the right is 15 past the drawn left one; X2 5 moving to 7
                // draws columns 20 and 21.
                sub_12594(V_MAP_SCROLL_X2 + 15);
                V_MAP_SCROLL_X2++;
            }
        }

        private static void sub_25820(Point pt)
        {
            // Samples keys once per word_53270[KeyScrollSpeed] calls; speed 0 gives every 10th
            // call, speed 4 every call.
            word_53284--;
            if (word_53284 != 0)
            {
                return;
            }

            word_53284 = word_53270[MainProc.V_PREFERENCES.KeyScrollSpeed];
            // Each direction is a group of four key states; some keys appear in two groups, so one
            // key can move both axes at once.
            if (KeyboardProc.V_KEY_PRESSED_STATES[124] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[79] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[80] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[81] != 0)
            {
                pt.Y++;
            }

            if (KeyboardProc.V_KEY_PRESSED_STATES[119] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[71] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[72] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[73] != 0)
            {
                pt.Y--;
            }

            if (KeyboardProc.V_KEY_PRESSED_STATES[122] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[81] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[77] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[73] != 0)
            {
                pt.X++;
            }

            if (KeyboardProc.V_KEY_PRESSED_STATES[121] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[79] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[75] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[71] != 0)
            {
                pt.X--;
            }

            word_53286 = !word_53286;
            // With an empty chat line, on alternate samples, key 49 sets the step to the mouse
            // offset from screen point (192, 100); mouse (200, 100) gives (8, 0).
            if (ChatProc.V_CHAT_MSG_STR.Length == 0 && word_53286 && KeyboardProc.V_KEY_PRESSED_STATES[49] != 0)
            {
                pt.X = (short)(MouseProc.V_MOUSE_SCREEN_X - 192);
                pt.Y = (short)(MouseProc.V_MOUSE_SCREEN_Y - 100);
            }
        }

        private static void sub_25970(Point pt)
        {
            // While the delay runs the step is zeroed. When it expires, a set click flag loads the
            // delay from word_53266, otherwise a set target flag loads it from word_5325C, and
            // this step passes; with neither flag the step is zeroed. Example: target flag at
            // speed 0 lets one step through, then blocks 30 calls.
            if (word_5A0E0 != 0)
            {
                pt.X = 0;
                pt.Y = 0;
                word_5A0E0--;
            }
            else if (byte_5A0E5)
            {
                word_5A0E0 = word_53266[MainProc.V_PREFERENCES.MouseScrollSpeed];
            }
            else if (byte_5A0E4)
            {
                word_5A0E0 = word_5325C[MainProc.V_PREFERENCES.MouseScrollSpeed];
            }
            else
            {
                pt.X = 0;
                pt.Y = 0;
            }
        }

        /// <summary>
        /// sub_25780
        /// </summary>
        internal static void w_ScrollToObject(s_Object obj)
        {
            // A null object leaves the scroll unchanged; otherwise its map cell is centered.
            if (obj != null)
            {
                w_SetMapCenterScrollPos(obj.MapX, obj.MapY);
            }
        }

        /// <summary>
        /// sub_256E0
        /// </summary>
        internal static void w_SetTargetScroll(bool enabled)
        {
            byte_5A0E4 = enabled;
            // Clearing the delay lets the next call scroll straight away.
            word_5A0E0 = 0;
        }

        /// <summary>
        /// sub_25700
        /// </summary>
        internal static void w_SetClickScroll(bool enabled)
        {
            byte_5A0E5 = enabled;
            // Same delay reset as w_SetTargetScroll, for the click flag.
            word_5A0E0 = 0;
        }

        private static void sub_12564(int y)
        {
            // Draws one row of the window starting at the current scroll column.
            MapResources.w_DrawMapRow(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X, y);
        }

        /// <summary>
        /// sub_12594
        /// </summary>
        private static void sub_12594(int x)
        {
            // Draws column x for the 11 rows starting at the current scroll row.
            sub_12524(x, LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y);
        }

        /// <summary>
        /// sub_12524_drawmapcell
        /// </summary>
        private static void sub_12524(int x, int y)
        {
            for (int i = 0; i < 11; ++i)
            {
                // Each tile is read from V_MAP_TILES[x, row] and drawn at that same map cell.
                MapResources.w_DrawMapCell(LevelProc.V_MAP_TILES[x, y + i], x, y + i);
            }
        }
    }
}
