/*
 * Routes in-game mouse and keyboard events. w_RestoreGameMouse points the button-up listeners at
 * sub_1A328. On release, sub_1A328 clears every listener and installs the game set: keyboard, both
 * button-downs, timer, mouse move and double click. On each mouse move, w_DetectMouseType lets the
 * first input region whose IsInside holds fill an InputContext. It then copies the click and
 * double-click handlers from that context into static delegates, which the button-down listeners
 * call. Keys become numeric commands sent through NetProc, or trigger local scroll, minimap and
 * map-place actions.
 */
using System;
using WinWar.Core.Core.Events;
using WinWar.Core.Platforms;
using WinWar.Core.WIP.Core.InputHandlers;
using WinWar.Game;
using WinWar.Network;
using WinWar.WIP.Game;

namespace WinWar.Core.Core
{
    public class InputHandler
    {
        /// <summary>
        /// Used instead of _inputs while NetProc.V_NET_IS_CONNECTED is true. UpdateInputHanler
        /// never writes to it, so handler swaps affect single-player only. Order matters: the first
        /// region whose IsInside is true wins, so EmptyInput, placed last, is only reached after
        /// the others decline.
        /// </summary>
        private static BaseInput[] _multiplayerInputs = new BaseInput[]
        {
            new LeftBarProc(),
            new MinimapProc(),
            new MapControl(),
            new EmptyInput()
        };

        /// <summary>
        /// Single-player regions, indexed by the InputHandlerTypes cast in UpdateInputHanler, so
        /// the enum values must match these slot positions.
        /// </summary>
        private static BaseInput[] _inputs = new BaseInput[]
        {
            new LeftBarProc(),
            new MinimapProc(),
            new MapControl(),
            new EmptyInput()
        };

        /// <summary>
        /// Overwritten from the InputContext on every mouse move. OnLeftButtonDown invokes it
        /// directly, so it holds whatever the region under the cursor supplied at the last move.
        /// </summary>
        internal static ListenerDelegate V_LEFT_CLICK_PROC_PTR;
        internal static ListenerDelegate V_RIGHT_CLICK_PROC_PTR;

        /// <summary>
        /// May be left null by a region; DoubleClickImpl checks it before invoking.
        /// </summary>
        internal static ListenerDelegate DoubleClick;

        /// <summary>
        /// Replaces one single-player region, then resets the cursor and re-arms the button-up
        /// listeners so the game listener set is reinstalled on the next release.
        /// </summary>
        public static void UpdateInputHanler(InputHandlerTypes handlerType, BaseInput handler)
        {
            _inputs[(int)handlerType] = handler;

            w_RestoreGameMouse(MouseTypes.Arrow);
        }

        /// <summary>
        /// Passes null for wheel and mouse move, so region detection stops until a button is
        /// released and sub_1A328 installs the game listeners again.
        /// </summary>
        internal static void w_RestoreGameMouse(MouseTypes mouse)
        {
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.LeftButtonUp, sub_1A328);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.RightButtonUp, sub_1A328);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.MouseWheel, null);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.MouseMove, null);

            MouseProc.w_SetMouseCursor(mouse);
        }

        /// <summary>
        /// When a level is loading, the chat, left-bar and map messages are emptied first. Clearing
        /// all listeners before subscribing removes the button-up hooks set by w_RestoreGameMouse.
        /// </summary>
        internal static void sub_1A328(s_SysEvent sysEvent)
        {
            if (LevelProc.V_IS_LEVEL_LOADING)
            {
                ChatProc.V_CHAT_MSG_STR.Clear();
                LeftBarProc.V_LEFT_BAR_MSG = string.Empty;
                MapFrameProc.V_MAIN_MAP_MSG = string.Empty;
            }

            EventProc.Instance.w_Events_ClearListeners();

            EventProc.Instance.SubscribeListener(ListenerTypeEnum.Keyboard, w_GameKeyboardListener);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.LeftButtonDown, OnLeftButtonDown);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.RightButtonDown, OnRightButtonDown);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.Timer, ChatProc.sub_19F94);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.MouseMove, w_DetectMouseType);
            EventProc.Instance.SubscribeListener(ListenerTypeEnum.DoubleClick, DoubleClickImpl);
        }

        private static void DoubleClickImpl(s_SysEvent arg)
        {
            if (DoubleClick != null)
            {
                DoubleClick(arg);
            }
        }

        private static void w_DetectMouseType(s_SysEvent sysEvent)
        {
            // Sets bit 0x02 of LevelProc.byte_5A7C9 when there is no chat message and key 0x22 is
            // not pressed. Otherwise the 0xFD mask clears only that bit and keeps the other seven.
            if (!ChatProc.HasMessage() && !KeyboardProc.IsKeyPressed(0x22))
            {
                LevelProc.byte_5A7C9 |= 2;
            }
            else
            {
                LevelProc.byte_5A7C9 &= 0xFD;
            }

            // Defaults are an arrow cursor, mode 0 and the current map message; a region's
            // MouseMove may overwrite any of them.
            var context = new WIP.Core.InputHandlers.InputContext();
            context.MessageText = MapFrameProc.V_MAIN_MAP_MSG;
            context.MessageMode = 0;
            context.MouseType = MouseTypes.Arrow;

            var container = _inputs;
            if (NetProc.V_NET_IS_CONNECTED)
            {
                container = _multiplayerInputs;
            }

            // Only the first matching region handles the move; break stops overlapping regions
            // from overwriting its context.
            foreach (var input in container)
            {
                if (input.IsInside())
                {
                    input.MouseMove(context);

                    break;
                }
            }

            // Copied even when no region matched, so the delegates always reflect this move's
            // context.
            V_LEFT_CLICK_PROC_PTR = context.V_LEFT_CLICK_PROC_PTR;
            V_RIGHT_CLICK_PROC_PTR = context.V_RIGHT_CLICK_PROC_PTR;
            DoubleClick = context.DoubleClick;

            // The bottom bar is redrawn only while no chat message is shown, so chat text is not
            // overwritten.
            if (!ChatProc.HasMessage())
            {
                MapFrameProc.w_DrawBottomBar(context.MessageText, context.MessageMode);
            }

            MouseProc.w_SetMouseCursor(context.MouseType);
        }

        /// <summary>
        /// With nothing under the cursor, click scrolling starts and right-button-up is pointed at
        /// sub_1B43C to end it. Otherwise a clicked object without the Inactive207 flag is
        /// selected, and the listeners are reset.
        /// </summary>
        internal static void sub_1B448(s_SysEvent sysEvent)
        {
            if (ScrollProc.V_OBJ_UNDER_CURSOR == null)
            {
                ScrollProc.w_SetClickScroll(true);
                EventProc.Instance.SubscribeListener(ListenerTypeEnum.RightButtonUp, sub_1B43C);
                return;
            }

            if ((ScrollProc.V_OBJ_UNDER_CURSOR.Flags & ObjectFlags.Inactive207) == 0)
            {
                w_ProcessObjectClick(ScrollProc.V_OBJ_UNDER_CURSOR);
            }

            w_RestoreGameMouse(MouseTypes.Arrow);
        }

        /// <summary>
        /// The clicked object answers; with a shift key held, the click toggles the object in a
        /// selection of at most four; otherwise it replaces the selection.
        /// </summary>
        internal static void w_ProcessObjectClick(s_Object clickedObject)
        {
            GameSounds.w_SelectionSound(clickedObject);
            // Either shift key switches to toggle mode.
            if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KeyboardKeys.LeftShift] != 0 || KeyboardProc.V_KEY_PRESSED_STATES[(int)KeyboardKeys.RightShift] != 0)
            {
                var objectList = new s_Object[4];
                // Other selected objects are kept only when multi-select is allowed and the
                // clicked object is a unit of player 0. Otherwise a shift-click keeps nothing
                // else: it selects just the clicked object, or nothing if that object was already
                // selected.
                bool isMultiSelectAllowed = Selection.V_IS_MULTISELECT_ALLOWED && clickedObject.PlayerId == 0 && ObjectStats.V_IS_UNIT[clickedObject.Type] != 0;

                var obj = WinWar.WIP.Game.Selection.w_GetFirstSelectedObject();
                int counter = 0;

                // Walks exactly four selection slots. Example: selection A,B; shift-click B → A is
                // kept, B matches and clickedObject becomes null, counter 1, so only A stays
                // selected.
                for (int i = 0; i < 4; i++)
                {
                    if (obj == clickedObject)
                    {
                        clickedObject = null;
                    }
                    else if (obj != null && isMultiSelectAllowed)
                    {
                        objectList[counter] = obj;
                        counter++;
                    }

                    obj = Selection.w_GetNextSelectedObject();
                }

                // Appended only if it was not already selected and a slot is free. With four
                // already kept, a fifth object is not added.
                if (clickedObject != null && counter < 4)
                {
                    objectList[counter] = clickedObject;
                    counter++;
                }

                Selection.w_SelectObjects(counter, objectList);

                return;
            }

            // Without shift, the clicked object alone replaces the selection.
            Selection.w_SelectObjects(1, new[]
            {
                clickedObject
            });
        }

        /// <summary>
        /// Ends the click scroll started in sub_1B448 and reinstalls the game listeners.
        /// </summary>
        internal static void sub_1B43C(s_SysEvent sysEvent)
        {
            ScrollProc.w_SetClickScroll(false);
            sub_1A328(sysEvent);
        }

        private static void OnLeftButtonDown(s_SysEvent sysEvent)
        {
            // During a demo any button press sends command 1 instead of acting, as keys do in
            // w_GameKeyboardListener.
            if (DemoProc.V_IS_DEMO)
            {
                NetProc.w_NetSendCommand14(1);
                return;
            }

            V_LEFT_CLICK_PROC_PTR(sysEvent);
        }

        private static void OnRightButtonDown(s_SysEvent sysEvent)
        {
            if (DemoProc.V_IS_DEMO)
            {
                NetProc.w_NetSendCommand14(1);
                return;
            }

            V_RIGHT_CLICK_PROC_PTR(sysEvent);
        }

        private static void w_GameKeyboardListener(s_SysEvent sysEvent)
        {
            // The extended byte forms the high byte: KeyboardStateEx 4 and KeyboardState 0x2D give
            // 4*256+45 = 1069. The 0xF0FF mask drops bits 0x0F00, so 0x20D and 0x0D both give 13.
            int keyCode = sysEvent.KeyboardStateEx * 256 + sysEvent.KeyboardState;
            int maskedKeyCode = keyCode & 0xF0FF;
            Byte command = 0x00;
            // In a demo every key sends command 1; otherwise chat gets the key first, and a key it
            // consumes does nothing more.
            if (DemoProc.V_IS_DEMO)
            {
                command = 1;
            }
            else if (!ChatProc.w_ChatMessage(sysEvent))
            {
                // The first matching branch wins. Branches that set a command only choose a value;
                // the send happens after the chain.
                if (keyCode == 1069)
                {
                    command = 2;
                }
                else if (maskedKeyCode == 13)
                {
                    command = 3;
                }
                else if (maskedKeyCode == 12)
                {
                    command = 4;
                }
                else if (keyCode == 1048)
                {
                    command = 5;
                }
                else if (keyCode == 0x57)
                {
                    command = 6;
                }
                else if (keyCode == 0x58)
                {
                    command = 7;
                }
                else if (keyCode == 0x3B || keyCode == 0x423)
                {
                    command = 9;
                }
                else if (keyCode == 0x2E)
                {
                    ScrollProc.w_ScrollToObject(WinWar.WIP.Game.Selection.w_GetFirstSelectedObject());
                }
                else if (keyCode >= 0x3F && keyCode <= 0x42)
                {
                    MinimapProc.w_SetMinimapMode(keyCode - 0x3F);
                }
                else if (maskedKeyCode >= 0x3C && maskedKeyCode < 0x3F)
                {
                    if ((keyCode & 0x300) != 0)
                    {
                        ScrollProc.w_SaveMapPlace(maskedKeyCode - 0x3C);
                    }
                    else
                    {
                        ScrollProc.w_GoToMapPlace(maskedKeyCode - 0x3C);
                    }
                }
                else if (!ApplicationBase._leftBarProc.sub_29354(sysEvent))
                {
                    if (keyCode == 0x39)
                    {
                        KeyboardProc.w_ResetKeyboard();
                    }
                }
            }

            // 0 means no command was chosen, so nothing is sent.
            if (command != 0x00)
            {
                NetProc.w_NetSendCommand14(command);
            }
        }
    }
}
