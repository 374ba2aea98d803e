/*
 * Implements drag-to-select on the game map. w_SelectWithFrameEvent starts the drag unless target
 * or building mode is active: it confines the mouse to the map rectangle, records the start point
 * and installs w_SelectionFrameMouseMove and w_FinishSelectionFrame as input listeners. Each move
 * rebuilds the shared V_SELECTION_FRAME and raises V_IS_SELECTION_FRAME, which
 * w_ShowSelectionFrame uses to draw it. Finishing clears the flag, shifts the frame into object
 * coordinates and passes up to four objects to the selection code.
 */
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Core.Events;
using WinWar.Game.ScreenModes;

namespace WinWar.Game
{
    public class SelectionFrame : BusinessUnitLight
    {
        public SelectionFrame(EventProc eventManager) : base(eventManager) { }

        /// <summary>
        /// Set while a frame is being dragged; w_ShowSelectionFrame draws only when it is set.
        /// </summary>
        public static bool V_IS_SELECTION_FRAME;
        static s_ImageRectangle V_SELECTION_FRAME = new s_ImageRectangle();
        static int V_SELECTION_START_X;
        static int V_SELECTION_START_Y;

        /// <summary>
        /// Builds a rectangle from the start point and the mouse with Left &lt;= Right and Top
        /// &lt;= Bottom whatever the drag direction; width and height include both edges. Start
        /// (100,50) and mouse (40,80) give Left 40, Right 100, Width 61, Top 50, Bottom 80, Height
        /// 31.
        /// </summary>
        private static void w_SelectionFrameMouseMove(s_SysEvent data)
        {
            if (V_SELECTION_START_X <= data.MouseX)
            {
                V_SELECTION_FRAME.Left = (short)V_SELECTION_START_X;
                V_SELECTION_FRAME.Right = (short)data.MouseX;
            }
            else
            {
                V_SELECTION_FRAME.Left = (short)data.MouseX;
                V_SELECTION_FRAME.Right = (short)V_SELECTION_START_X;
            }
            if (V_SELECTION_START_Y <= data.MouseY)
            {
                V_SELECTION_FRAME.Top = (short)V_SELECTION_START_Y;
                V_SELECTION_FRAME.Bottom = (short)data.MouseY;
            }
            else
            {
                V_SELECTION_FRAME.Top = (short)data.MouseY;
                V_SELECTION_FRAME.Bottom = (short)V_SELECTION_START_Y;
            }
            V_SELECTION_FRAME.Width = (short)(V_SELECTION_FRAME.Right - V_SELECTION_FRAME.Left + 1);
            V_SELECTION_FRAME.Height = (short)(V_SELECTION_FRAME.Bottom - V_SELECTION_FRAME.Top + 1);
            V_IS_SELECTION_FRAME = true;
        }

        public static void w_SelectWithFrameEvent(s_SysEvent data)
        {
            if (TargetMode.w_IsTargetMode() || BuildingMode.w_IsBuildingMode())
                return;
            MainProc.w_SetupMouseSizeLimit(Core.Core.GraphicStats.V_GAME_MAP_RECT.Left, Core.Core.GraphicStats.V_GAME_MAP_RECT.Right, Core.Core.GraphicStats.V_GAME_MAP_RECT.Top, Core.Core.GraphicStats.V_GAME_MAP_RECT.Bottom);
            // The finish handler is registered on two listener slots, and slot 9 is cleared while
            // the drag lasts.
            EventProc.Instance.V_INPUT_LISTENERS[5] = w_FinishSelectionFrame;
            EventProc.Instance.V_INPUT_LISTENERS[7] = w_FinishSelectionFrame;
            EventProc.Instance.V_INPUT_LISTENERS[3] = w_SelectionFrameMouseMove;
            EventProc.Instance.V_INPUT_LISTENERS[9] = null;
            MouseProc.w_SetMouseCursor(MouseTypes.Selection);
            V_SELECTION_START_X = data.MouseX;
            V_SELECTION_START_Y = data.MouseY;
        }

        internal static void w_ShowSelectionFrame()
        {
            if (V_IS_SELECTION_FRAME)
            {
                GraphProc.V_DRAW_COLOR = 223;
                GraphProc.w_DrawRect(V_SELECTION_FRAME.Left, V_SELECTION_FRAME.Top, V_SELECTION_FRAME.Width, V_SELECTION_FRAME.Height);
            }
        }

        /// <summary>
        /// A final move update fixes the frame, which is then shifted into the space of PosX/PosY
        /// and matched against objects; at most four objects are selected.
        /// </summary>
        internal static void w_FinishSelectionFrame(s_SysEvent data)
        {
            s_Object[] selected = new s_Object[4];
            w_SelectionFrameMouseMove(data);
            Core.Core.InputHandler.sub_1A328(data);
            V_IS_SELECTION_FRAME = false;
            // Adds the scroll value times 16 minus a fixed offset to each edge.
            V_SELECTION_FRAME.Left += (short)(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X * 16 - 72);
            V_SELECTION_FRAME.Right += (short)(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X * 16 - 72);
            V_SELECTION_FRAME.Top += (short)(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 16 - 12);
            V_SELECTION_FRAME.Bottom += (short)(LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y * 16 - 12);
            bool isShiftPressed = KeyboardProc.V_KEY_PRESSED_STATES[(int)KeyboardKeys.LeftShift] != 0 ||
                KeyboardProc.V_KEY_PRESSED_STATES[(int)KeyboardKeys.RightShift] != 0;
            int count = 0;
            s_Object fallback;
            // With Shift held and multiselect allowed, the current selection is kept as the first
            // entries.
            if (isShiftPressed && WIP.Game.Selection.V_IS_MULTISELECT_ALLOWED)
            {
                for (fallback = WIP.Game.Selection.w_GetFirstSelectedObject(); fallback != null; )
                {
                    selected[count] = fallback;
                    count++;
                    fallback = WIP.Game.Selection.w_GetNextSelectedObject();
                }
            }
            fallback = null;
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                if (count >= 4)
                    break;
                s_Object current = LevelProc.V_OBJECTS_PTR[i];
                // Skips inactive objects, objects inside others, and those with bit 8 of
                // BuildingFlags_old set.
                if ((current.Flags & ObjectFlags.Inactive207) == 0
                    && (current.Flags & ObjectFlags.IsInside) == 0
                    && (current.BuildingFlags_old & (1 << 8)) == 0)
                {
                    int width = ObjectStats.V_PIXEL_SIZE[current.Type].X;
                    int height = ObjectStats.V_PIXEL_SIZE[current.Type].Y;
                    // Overlap test between the frame and the object's box from PosX/PosY to
                    // PosX/PosY plus its pixel size.
                    if (current.PosX <= V_SELECTION_FRAME.Right
                        && width + current.PosX >= V_SELECTION_FRAME.Left
                        && current.PosY <= V_SELECTION_FRAME.Bottom
                        && height + current.PosY >= V_SELECTION_FRAME.Top)
                    {
                        // With Shift held, only objects with Selection0 set qualify, whether or
                        // not multiselect is allowed.
                        if (!isShiftPressed || (current.Flags & ObjectFlags.Selection0) != 0)
                        {
                            // Only units of player 0 are collected; non-units and other players'
                            // units become the fallback, with the last one found winning.
                            if (ObjectStats.V_IS_UNIT[current.Type] == 0)
                                fallback = current;
                            else if (current.PlayerId != 0)
                                fallback = current;
                            else
                            {
                                selected[count] = current;
                                count++;
                            }
                        }
                    }
                }
            }
            // The fallback is selected alone only if nothing else was collected, so a frame over
            // units and a building selects just the units.
            if (count == 0 && fallback != null)
            {
                selected[0] = fallback;
                count = 1;
            }
            WIP.Game.Selection.w_SelectObjects(count, selected);
        }
    }
}
