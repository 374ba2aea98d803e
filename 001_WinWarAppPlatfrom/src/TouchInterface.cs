/*
 * Turns Android touch gestures into the game's own mouse and keyboard events, so the game logic
 * sees clicks, right-clicks and key presses rather than touches. ActionDown records where a
 * gesture starts and schedules LongPress. ActionMove either scrolls the map by right-clicking a
 * tile offset from the view centre or forwards a plain mouse move. ActionUp closes the gesture: it
 * ends a drag-selection begun by LongPress, turns a double tap on one of the player's units into a
 * group selection through sub_2E464, or sends a full left click. The gesture fields carry state
 * between these calls, so they must arrive in down, move, up order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.OS;
using Android.Views;
using WinWar.Core;
using WinWar.Core.Controls;
using WinWar.Core.Core;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.Game.ScreenModes;
using WinWar.WIP.Game;
using Core = WinWar.Core.Core;

namespace WinWarApp.Platfrom
{
    class TouchInterface
    {
        /// <summary>
        /// Created with no looper argument, so LongPress runs on the looper of the thread that
        /// built this object.
        /// </summary>
        private Handler _longTapHandler = new Handler();

        /// <summary>
        /// Screen position of the latest ActionDown; LongPress starts its selection here and
        /// ActionMove measures drag distance from it.
        /// </summary>
        private int _startX;
        private int _startY;
        private int _oldScrollX;
        private int _oldScrollY;

        /// <summary>
        /// Map scroll at touch-down; the _old pair holds the scroll last requested during the
        /// current drag.
        /// </summary>
        private int _startScrollX;
        private int _startScrollY;

        private bool _isScroll;
        private bool _isDown;
        private bool _isSelection;
        private bool _tapInGame;

        /// <summary>
        /// Time and view tile of the last counted tap, compared in ActionUp to detect a double tap
        /// on the same tile.
        /// </summary>
        private DateTime _clickTime;
        private int _clickX;
        private int _clickY;

        /// <summary>
        /// Only the entry for direction 0, (1,1), is read by the ring walk, because each ring ends
        /// back in direction 0.
        /// </summary>
        private static Point[] word_552B8 = new[] { new Point(1, 1), new Point(-1, -1), new Point(-1, 1), new Point(1, 1) }; // weird

        private static int[] word_552C8 = new[] { 0, 1, 3, 2 };

        /// <summary>
        /// Unit steps for directions 0 to 3: right, down, left, up.
        /// </summary>
        internal static Point[] word_5515C = new[] { new Point(1, 0), new Point(0, 1), new Point(-1, 0), new Point(0, -1) };

        // это нехилое такое улучшениие, сильно экспериментально
        internal static List<s_Object> sub_2E464(s_Object mainObj)
        {
            List<s_Object> units = new List<s_Object>(); // результирующий список юнитов
            // Collects the selectable, same-type units of player 0 around mainObj, ring by ring,
            // within the 15 by 11 tile window that starts at the map scroll position, stopping at
            // four units in all.
            int xLeft = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            int yTop = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            int xRight = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + 15;
            int yBottom = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + 11;

            units.Add(mainObj); // добавляем первый наш юнит

            // Ring side lengths grow 3, 5, 7 and so on; the walk starts at the ring's top-left
            // corner.
            Point ringSize = new Point(1, 1);
            int x = mainObj.MapX - 1;
            int y = mainObj.MapY - 1;
            // The ring walk always starts in direction 0.
            int startDirection = word_552C8[0];



            while (true)
            {
                int direction = startDirection;
                ringSize.X = (short)(ringSize.X + 2);
                ringSize.Y = (short)(ringSize.Y + 2);
                bool isInScreen = false;
                do
                {
                    int step; // это циклы числяр глпшек вдоль края карты
                    // Odd directions (down, up) walk the vertical sides, even ones the horizontal
                    // sides.
                    if ((direction & 1) != 0)
                    {
                        step = ringSize.Y;
                    }
                    else
                    {
                        step = ringSize.X;
                    }

                    for (int n = 0; n < step; n += 1)
                    {
                        // Cells outside the visible window are skipped before the object map is
                        // read; corner cells are visited twice, once per side, and the Contains
                        // check stops a unit from being added twice.
                        if (x >= xLeft && x < xRight && y >= yTop && y < yBottom)
                        {
                            isInScreen = true;
                            s_Object target = LevelProc.V_OBJECT_MAP_PTR[x, y];
                            if (target != null
                                && !units.Contains(target) // новый объект, не в списке
			                    && target.PlayerId == 0 // наш
			                    && target.Type == mainObj.Type // такого же класса
			                    && ((target.Flags & s_Flags.SELECTABLE) != 0) // и может быть выделен мышкой
			                    )
                            {
                                units.Add(target);
                                if (units.Count == 4)
                                {
                                    return units;
                                }
                            }
                        }

                        x += word_5515C[direction].X;
                        y += word_5515C[direction].Y;
                    }
                    // The loop overshoots by one step, so step back onto the corner, which becomes
                    // the first cell of the next side.
                    x -= word_5515C[direction].X;
                    y -= word_5515C[direction].Y;
                    direction += 1;
                    direction &= 3;
                } while (direction != startDirection);

                // A ring with no visible cell means every larger ring lies outside the window too,
                // so the search ends.
                if (!isInScreen)
                {
                    return units;
                }

                // да, там именно такая полжка Х на Y, здесь
                x -= word_552B8[direction].X;
                // Moving by (1,1) up and left puts the walk on the top-left corner of the next,
                // larger ring; for example, after the 3 by 3 ring around (10,10) the walk stands
                // at (9,9) and moves to (8,8).
                y -= word_552B8[direction].Y;
            }
        }

        /// <summary>
        /// Runs after the long-press timeout unless a move or release cancels it first.
        /// </summary>
        public void LongPress()
        {
            if (!InGame(_startX, _startY)) { return; }

            if (FormVeryBase.V_FORM_Z_INDEX == 0
                && !BuildingMode.w_IsBuildingMode() // нельзя выделить, пока идет строительство
                && !_isSelection // если уже выделять начато, то не надо перезапускать выделение
                )
            {
                // Holding control while pressing the left button at the start point begins the
                // game's drag-selection; ActionUp releases both.
                KeyboardProc.w_KeyboardSubroutine((int)KCODE.CONTROL); // нажимаем control
                Thread.Sleep(50);
                MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.LeftButtonDown, _startX, _startY);
                _isSelection = true;
                VideoProc.ShowMouse = true;
                MapFrameProc.V_MAIN_MAP_MSG = "Selection";
            }
        }

        public bool ActionDown(int x, int y)
        {
            _startX = x;
            _startY = y;
            _startScrollX = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X;
            _startScrollY = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y;
            _oldScrollX = _startScrollX;
            _oldScrollY = _startScrollY;

            // Only the first down of a gesture decides whether it started on the map and schedules
            // the long press; the start and scroll fields are reset on every call.
            if (!_isDown)
            {
                _isDown = true;
                _tapInGame = InGame(x, y);
                if (_tapInGame)
                {
                    _longTapHandler.PostDelayed(LongPress,
                        ViewConfiguration.LongPressTimeout);
                }
            }

            MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.Move, x, y);
            return true;
        }

        public bool ActionMove(int x, int y)
        {
            if (InGame(x, y) && _tapInGame
                && !BuildingMode.w_IsBuildingMode() // нельзя скроллить, пока идет строительство
                && !_isSelection // если уже выделять начато, то не надо скроллить во время выделения
                )
            {
                // Drag distance in whole tiles; integer division truncates toward zero, so a drag
                // of 15 pixels either way moves nothing.
                int offsetX = (_startX - x) / 16; // 16 - это ширина картинки из массива
                int offsetY = (_startY - y) / 16; // 16 - это высота картинки из массива

                int newScrollX = _startScrollX + offsetX;
                int newScrollY = _startScrollY + offsetY;

                // A scroll is sent only when the tile offset changes, which also marks the gesture
                // as a scroll so that ActionUp sends no click.
                if (newScrollX != _oldScrollX || newScrollY != _oldScrollY)
                {
                    _longTapHandler.RemoveCallbacks(LongPress);
                    _isScroll = true;

                    // Right-clicks the tile that lies delta tiles from the centre tile (7,5),
                    // measured from the map's pixel origin (72,12) plus half a tile; for example,
                    // a change of +2 in X gives (9*16)+8+72 = 224.
                    int scrollX = ((7 + newScrollX - _oldScrollX) * 16) + 8 + 72;
                    int scrollY = ((5 + newScrollY - _oldScrollY) * 16) + 8 + 12;

                    MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.Move, scrollX, scrollY); // middle of game screen
                    Thread.Sleep(50);
                    MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.RightButtonDown, scrollX, scrollY); // middle of game screen
                    MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.RightButtonUp, scrollX, scrollY); // middle of game screen
                    _oldScrollX = newScrollX;
                    _oldScrollY = newScrollY;
                }
            }
            else
            {
                _longTapHandler.RemoveCallbacks(LongPress);
                MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.Move, x, y);
            }

            return false;
        }

        /// <summary>
        /// Offsets are tile columns and rows inside the visible map and are added to the scroll
        /// position to index the object map.
        /// </summary>
        private bool DoubleClick(int mapOffsetX, int mapOffsetY)
        {
            int x = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_X + mapOffsetX;
            int y = LevelProc.V_LEVEL_DATA.V_MAP_SCROLL_Y + mapOffsetY;

            var target = LevelProc.V_OBJECT_MAP_PTR[x, y];
            // Only a selectable unit of player 0 that is not a structure, and only while
            // multi-selection is allowed, starts a group selection.
            if (target != null && !target.IsStructure() && target.PlayerId == 0 && ((target.Flags & s_Flags.SELECTABLE) != 0) && Selection.V_IS_MULTISELECT_ALLOWED)
            {
                var objList = sub_2E464(target);
                Selection.w_SelectObjects(objList.Count, objList.ToArray());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels any pending long press first, so releasing before the timeout never starts a
        /// selection.
        /// </summary>
        public bool ActionUp(int x, int y)
        {
            _isDown = false;
            _tapInGame = false;
            _longTapHandler.RemoveCallbacks(LongPress);

            if (_isScroll)
            {
                _isScroll = false;
                return false;
            }
            // A selection that began on the map still has to be ended here even if the finger is
            // lifted outside the map.
            if (InGame(x, y) || _isSelection)
            {
                DateTime tapTime = DateTime.Now;
                // Tile under the tap, relative to the map origin (72,12) in 16-pixel tiles.
                int offsetX = (x - 72) / 16; // 16 - это ширина картинки из массива
                int offsetY = (y - 12) / 16; // 16 - это высота картинки из массива

                // Ends the drag-selection begun in LongPress with left button up plus key 157,
                // then returns without an extra click.
                if (_isSelection)
                {
                    MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.LeftButtonUp, x, y);
                    KeyboardProc.w_KeyboardSubroutine(157); //отжимаем control
                    VideoProc.ShowMouse = false;
                    _isSelection = false;
                    MapFrameProc.V_MAIN_MAP_MSG = string.Empty;
                    return false;
                }

                // double click
                if ((tapTime - _clickTime).TotalMilliseconds < ViewConfiguration.DoubleTapTimeout
                    && offsetX == _clickX && offsetY == _clickY)
                {
                    if (DoubleClick(offsetX, offsetY))
                    {
                        // Clearing the last tap means a third quick tap starts a new pair instead
                        // of counting as another double tap; if DoubleClick selects nothing, the
                        // tap is recorded and sent as an ordinary click.
                        _clickTime = DateTime.MinValue;
                        _clickX = -1;
                        _clickY = -1;
                        return false;
                    }
                }

                _clickX = offsetX;
                _clickY = offsetY;
                _clickTime = tapTime;
            }

            else if (VideoProc.InLayer(x, y, 15))
            {
                // A tap outside the map but inside layer 15 sends these two key codes instead of a
                // click.
                KeyboardProc.w_KeyboardSubroutine(0x1c);
                KeyboardProc.w_KeyboardSubroutine(0x9c);
                return false;
            }

            // Every other release becomes a full move, press, release sequence at the tap
            // position.
            MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.Move, x, y);
            MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.LeftButtonDown, x, y);
            MouseProc.w_MouseSubroutine(Core.Mouse.MouseEventEnum.LeftButtonUp, x, y);
            return false;
        }

        /// <summary>
        /// False whenever the game cycle is not running; otherwise the bounds test includes the
        /// right and bottom edges.
        /// </summary>
        private bool InGame(int x, int y)
        {
            if (!GameProc.V_IS_INSIDE_GAME_CYCLE)
            {
                return false;
            }

            s_ImageRectangle rec = Core.GraphicStats.V_GAME_MAP_RECT;
            return x >= rec.Left && y >= rec.Top && x <= rec.Right && y <= rec.Bottom;
        }
    }
}
