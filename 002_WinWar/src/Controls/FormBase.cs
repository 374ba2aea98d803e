/*
 * Runs modal menu panels. w_ShowBoxPanel positions and shows a panel, saves the ten input
 * listeners and installs its own key, mouse-button and timer handlers. It then runs
 * w_MainMenuCycle until V_MENU_CYCLE_ALIVE turns false or a close check fires, restores everything
 * it saved, and returns V_BUTTON_PRESSED_ID. The handlers only write static fields: the pressed
 * key code, the button-down flag and a countdown timer. The loop and w_TrackButtonPress read those
 * fields once per pass, and then render and fire control clicks.
 */
using System;
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.MainMenu;
using WinWar.Network;

namespace WinWar.Controls
{
    public class FormBase : BusinessUnit
    {
        internal static WarImage V_MENU_BACKGROUND = new WarImage();

        /// <summary>
        /// When true, the menu loop ends with the cancel id, button tracking returns null, an open
        /// text edit aborts, and the event queue is cleared after the panel closes.
        /// </summary>
        internal static bool word_5176A = false;
        protected static string[] byte_592E8 = new string[7];
        /// <summary>
        /// Screen area, with inclusive bounds, in which w_UpdateMouseHiding hides the pointer; it
        /// starts with every bound set to -1.
        /// </summary>
        protected static s_ImageRectangle stru_5175C = new s_ImageRectangle(-1, -1, -1, -1, -1, -1);

        /// <summary>
        /// Nonzero means an extra screen refresh runs after a panel closes.
        /// </summary>
        protected static int word_51768 = 1;
        /// <summary>
        /// Result of the last panel; it is set by the loop, by keys, or by controls such as
        /// ControlUnknown7.
        /// </summary>
        internal static int V_BUTTON_PRESSED_ID;
        internal static bool V_MENU_CYCLE_ALIVE;
        internal static bool V_MAIN_MENU_SOUND_LOADED;


        protected static bool V_IS_LOAD_MODE = false;

        /// <summary>
        /// Counts timer events down while the button is held; w_TrackButtonPress uses it to delay
        /// and pace auto-repeat.
        /// </summary>
        private static int V_MAIN_MENU_BTN_TIMER;
        private static bool V_MAIN_MENU_BTN_DOWN;
        private static int V_PRESSED_KEY_CODE;
        private static int V_MOUSE_HIDDEN;


        public FormBase(NetworkSession session) : base(session)
        {
        }

        /// <summary>
        /// Takes y before videolayer and x, then reorders them for w_ShowBoxPanel_old.
        /// </summary>
        public int w_ShowBoxPanel_veryold(int resourceId, int y, int videolayer, int x, params object[] args)
        {
            return w_ShowBoxPanel_old(resourceId, videolayer, x, y, args);
        }

        public int w_ShowBoxPanel_old(int resourceId, int videolayer, int x, int y, params object[] args)
        {
            var @params = new List<object>();
            // A null args gives the panel an empty list, and nothing is copied back.
            if (args != null)
            {
                @params.AddRange(args);
            }
            var menuResource = ExtractPanel(resourceId);
            int result = w_ShowBoxPanel(menuResource, videolayer, x, y, @params);
            if (args != null)
            {
                // The panel edits its argument list; callers read the values back from their array.
                @params.CopyTo(0, args, 0, args.Length);
            }
            return result;
        }

        public int w_ShowBoxPanel(int resourceId, int videolayer, int x, int y, List<object> args)
        {
            var menuResource = ExtractPanel(resourceId);
            return w_ShowBoxPanel(menuResource, videolayer, x, y, args);
        }

        public virtual int w_ShowBoxPanel(MenuPanel menuResource, int videolayer, int x, int y, List<object> args)
        {
            // Clears queued events so input from before the panel opened does not act on it.
            EventManager.w_Events_ClearQueue();
            TextProc.w_SetTextColors(246, 243);
            menuResource.SetVideoLayer(videolayer);
            menuResource.PosX = (short)x;
            menuResource.PosY = (short)y;
            // The argument list is stored on the panel, where the close check and the list box
            // index read and write it.
            menuResource.field_6 = args;
            menuResource.w_MenuPanel_Init();
            menuResource.w_MenuPanel_Show();
            // The Deny cursor shows only for a connected session that is not the server.
            if (NetProc.V_NET_IS_SERVER || !_session.V_SESSION_IS_CONNECTED)
            {
                MouseProc.w_SetMouseCursor(MouseTypes.Arrow);
            }
            else
            {
                MouseProc.w_SetMouseCursor(MouseTypes.Deny);
            }
            MouseProc.w_ActivateMouse();
            V_MOUSE_HIDDEN = 0;
            menuResource.ForegroundVideoLayer.w_ExtendDrawAreaIfNeeded();
            menuResource.BackgroundVideoLayer.w_ExtendDrawAreaIfNeeded();
            VideoProc.w_ProcessScreenImages();
            // The event mask and all ten listener slots are saved so they can be restored exactly
            // after the loop, whatever the panel changed.
            int eventsMask = EventProc.V_EVENTS_MASK;
            var savedListeners = new ListenerDelegate[10];
            for (int i = 0; i < 10; i++)
            {
                savedListeners[i] = EventManager.V_INPUT_LISTENERS[i];
            }
            if (_session.V_SESSION_IS_CONNECTED)
            {
                KeyboardProc.w_ResetKeyboard();
            }
            EventManager.w_Events_ClearListeners();
            // Slots used here: 0 for keys, 4 for button down, 5 for button up, and 8 for the
            // timer.
            EventManager.V_INPUT_LISTENERS[0] = w_MenuKeyPressed;
            EventManager.V_INPUT_LISTENERS[4] = w_MainMenuLbtnDownEvent;
            EventManager.V_INPUT_LISTENERS[5] = w_MainMenuLbtnUpEvent;
            EventManager.V_INPUT_LISTENERS[8] = w_MainMenuTimerEvent;

            // Layer 22's state is saved and switched off while the panel runs, then restored
            // afterwards.
            short layerActive = VideoProc.V_VIDEOLAYERS[22].Active_old;
            VideoProc.V_VIDEOLAYERS[22].Active_old = 0;
            if (PaletteProc.V_IS_FADE_FREE != 0)
            {
                VideoProc.w_ClearScreenImage(14);
                PaletteProc.w_FadeIn(1);
            }
            w_MainMenuCycle(menuResource);
            if (PaletteProc.V_IS_FADE_FREE != 0)
            {
                PaletteProc.w_FadeOut(1);
                VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
            }
            VideoProc.V_VIDEOLAYERS[22].Active_old = layerActive;
            EventProc.V_EVENTS_MASK = eventsMask;
            for (int i = 0; i < 10; i++)
            {
                EventManager.V_INPUT_LISTENERS[i] = savedListeners[i];
            }
            MouseProc.w_SetMouseCursor(MouseTypes.Arrow);
            TextProc.w_SetTextColors(246, 243);
            menuResource.w_MenuPanel_BeforeCloase();
            menuResource.w_MenuResource_Close();
            if (word_51768 != 0)
            {
                VideoProc.w_ProcessScreenImages();
            }
            if (word_5176A)
            {
                EventManager.w_Events_ClearQueue();
            }
            // This is whatever value the loop or a control last stored.
            return V_BUTTON_PRESSED_ID;
        }

        /// <summary>
        /// Each pass, in this order: syncs session events, updates mouse hiding, renders, checks
        /// for abort or close, handles one pending key and a held button, and then updates the
        /// hover highlight.
        /// </summary>
        private void w_MainMenuCycle(MenuPanel panel)
        {
            V_MENU_CYCLE_ALIVE = true;
            V_MAIN_MENU_BTN_DOWN = false;
            V_PRESSED_KEY_CODE = 0;
            ControlBase highlighted = null;
            do
            {
                _session.w_Session_SyncEvents();
                w_UpdateMouseHiding();
                VideoProc.w_ProcessScreenImages();
                // Abort or demo mode leaves with the cancel id.
                if (word_5176A || MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_DemoMode)
                {
                    V_BUTTON_PRESSED_ID = panel.MenuBack.BtnCancelId;
                    break;
                }
                // A close check returning true leaves with the OK id.
                if (w_CheckPanelCloseProc(panel))
                {
                    V_BUTTON_PRESSED_ID = panel.MenuBack.BtnOKId;
                    break;
                }
                if (V_PRESSED_KEY_CODE != 0)
                {
                    if (V_PRESSED_KEY_CODE == 0xD)
                    {
                        // Ends the loop unless word_5176A has become true since the check above.
                        V_MENU_CYCLE_ALIVE = word_5176A;
                        V_BUTTON_PRESSED_ID = panel.MenuBack.BtnOKId;
                    }
                    else if (V_PRESSED_KEY_CODE == 0x1B)
                    {
                        V_MENU_CYCLE_ALIVE = word_5176A;
                        V_BUTTON_PRESSED_ID = panel.MenuBack.BtnCancelId;
                    }
                    else if (V_PRESSED_KEY_CODE == 0x4800 || V_PRESSED_KEY_CODE == 0x7700)
                    {
                        w_ListBoxUpDown(panel, -1);
                    }
                    else if (V_PRESSED_KEY_CODE == 0x5000 || V_PRESSED_KEY_CODE == 0x7C00)
                    {
                        w_ListBoxUpDown(panel, 1);
                    }
                    else
                    {
                        // There is no break, so every control whose HotKey matches fires, and so
                        // does every control with HotKey 126.
                        foreach (var button in panel.Controls)
                        {
                            int hotKey = button.HotKey;
                            if (hotKey == V_PRESSED_KEY_CODE || hotKey == 126)
                            {
                                button.w_ProcessMenuButtonClick();
                            }
                        }
                    }
                    // Reset so that each key press acts only once.
                    V_PRESSED_KEY_CODE = 0;
                }
                if (V_MAIN_MENU_BTN_DOWN)
                {
                    var button = w_TrackButtonPress(panel);
                    if (button != null)
                    {
                        button.w_ProcessMenuButtonClick();
                    }
                }
                ControlBase hovered = null;
                foreach (var button in panel.Controls)
                {
                    // Only types 0, 6, 7, 9 and 0xA can be highlighted, and the first match in
                    // list order wins.
                    if ((button.Type == 0 || button.Type == 6 || button.Type == 7 || button.Type == 9 || button.Type == 0xA) && button.w_IsMouseOverControl())
                    {
                        hovered = button;
                        break;
                    }
                }
                // Highlights change only when the hovered control changes, not on every pass.
                if (hovered != highlighted)
                {
                    if (highlighted != null)
                    {
                        highlighted.w_HighlightButton(false, false);
                    }
                    if (hovered != null) hovered.w_HighlightButton(false, true);
                    highlighted = hovered;
                }
            } while (V_MENU_CYCLE_ALIVE);
        }


        protected virtual MenuPanel ExtractPanel(int resourceId)
        {
            return ResourceProc.w_ExtractMenuRes(resourceId);
        }

        /// <summary>
        /// Counts down to 0 and stops there.
        /// </summary>
        private static void w_MainMenuTimerEvent(s_SysEvent sysEvent)
        {
            if (V_MAIN_MENU_BTN_TIMER != 0)
            {
                V_MAIN_MENU_BTN_TIMER--;
            }
        }

        private static void w_MainMenuLbtnDownEvent(s_SysEvent sysEvent)
        {
            V_MAIN_MENU_BTN_DOWN = true;
            // Eight timer ticks must pass before a held button starts auto-repeating.
            V_MAIN_MENU_BTN_TIMER = 8;
        }

        private static void w_MainMenuLbtnUpEvent(s_SysEvent sysEvent)
        {
            V_MAIN_MENU_BTN_DOWN = false;
        }

        /// <summary>
        /// Ignores events whose field_2 is 2. The code is Char plus field_B × 256; for example, 'a'
        /// (97) with field_B 0 becomes 65 ('A'), so hotkeys match in upper case. Any nonzero
        /// field_B gives a code of 256 or more, which is left unchanged.
        /// </summary>
        private void w_MenuKeyPressed(s_SysEvent sysEvent)
        {
            if (sysEvent.field_2 != 2)
            {
                int keyCode = sysEvent.Char + sysEvent.field_B * 256;
                if (keyCode >= 'a' && keyCode <= 'z')
                {
                    keyCode -= 32;
                }
                V_PRESSED_KEY_CODE = keyCode;
            }
        }

        /// <summary>
        /// Returns the control under the mouse only if the button was pressed and released over it.
        /// Returns null on abort, on a close check, for a list box, or when nothing was hit.
        /// </summary>
        private ControlBase w_TrackButtonPress(s_MenuResource panel)
        {
            ControlBase pressed = null;
            int isHighlighted = 0;
            foreach (var control in panel.Controls)
            {
                // There is no break, so the last matching control in the list wins; types 3, 4 and
                // 8 are never pressed.
                if (control.Type != 4 && control.Type != 3 && control.Type != 8 && control.w_IsMouseOverControl())
                {
                    pressed = control;
                }
            }
            // A list box handles the click itself at once and is not tracked.
            if (pressed != null && pressed.Type == 5) // if listbox
            {
                ((ControlList)pressed).w_ListboxClick();
                pressed = null;
            }
            else if (pressed != null)
            {
                w_MainMenu_ClickSnd();
                pressed.w_HighlightButton(true, true);
                isHighlighted = 1;
            }
            // Leaving the control removes its highlight, and coming back restores it.
            while (V_MAIN_MENU_BTN_DOWN)
            {
                _session.w_Session_SyncEvents();
                w_UpdateMouseHiding();
                VideoProc.w_ProcessScreenImages();
                if (word_5176A)
                {
                    return null;
                }
                if (w_CheckPanelCloseProc(panel))
                {
                    return null;
                }
                if (pressed != null)
                {
                    if (pressed.w_IsMouseOverControl())
                    {
                        if (isHighlighted == 0)
                        {
                            w_MainMenu_ClickSnd();
                            pressed.w_HighlightButton(true, true);
                            isHighlighted = 1;
                        }
                        // Once the timer reaches 0, controls with Flags bit 2 fire and the timer
                        // is set to 1, so they repeat once each timer tick after the first eight.
                        if (V_MAIN_MENU_BTN_TIMER == 0)
                        {
                            V_MAIN_MENU_BTN_TIMER = 1;
                            if ((pressed.Flags & 2) != 0)
                            {
                                pressed.w_ProcessMenuButtonClick();
                            }
                        }
                    }
                    else if (isHighlighted != 0)
                    {
                        w_MainMenu_ClickSnd2();
                        pressed.w_HighlightButton(false, false);
                        isHighlighted = 0;
                    }
                }
                // Gives up the thread's time slice while spinning until the button-up listener
                // clears the flag.
                System.Threading.Thread.Sleep(0);
            }
            if (pressed == null)
            {
                return null;
            }
            if (!pressed.w_IsMouseOverControl())
            {
                return null;
            }
            if (isHighlighted != 0)
            {
                w_MainMenu_ClickSnd2();
            }
            pressed.w_HighlightButton(false, false);
            VideoProc.w_ProcessScreenImages();
            return pressed;
        }

        /// <summary>
        /// A panel without SomeProc never closes this way; SomeProc receives the panel's argument
        /// list.
        /// </summary>
        private static bool w_CheckPanelCloseProc(s_MenuResource panel)
        {
            s_MenuBackground menuBack = panel.MenuBack;
            return menuBack.SomeProc != null && menuBack.SomeProc(panel.field_6);
        }

        /// <summary>
        /// Plays only while the main menu sounds are marked as loaded.
        /// </summary>
        private static void w_MainMenu_ClickSnd()
        {
            if (V_MAIN_MENU_SOUND_LOADED)
            {
                SoundProc.w_PlaySound(0);
            }
        }

        private static void w_MainMenu_ClickSnd2()
        {
            if (V_MAIN_MENU_SOUND_LOADED)
            {
                SoundProc.w_PlaySound(0);
            }
        }

        /// <summary>
        /// V_MOUSE_HIDDEN records the current state, so the pointer is hidden once on entering the
        /// area and reactivated once on leaving it.
        /// </summary>
        private static void w_UpdateMouseHiding()
        {
            if (V_MOUSE_HIDDEN != 0)
            {
                if (MouseProc.V_MOUSE_SCREEN_X >= stru_5175C.Left &&
                    MouseProc.V_MOUSE_SCREEN_X <= stru_5175C.Right &&
                    MouseProc.V_MOUSE_SCREEN_Y >= stru_5175C.Top &&
                    MouseProc.V_MOUSE_SCREEN_Y <= stru_5175C.Bottom)
                {
                    return;
                }
                V_MOUSE_HIDDEN = 0;
                MouseProc.w_ActivateMouse();
            }
            else
            {
                if (MouseProc.V_MOUSE_SCREEN_X >= stru_5175C.Left &&
                    MouseProc.V_MOUSE_SCREEN_X <= stru_5175C.Right &&
                    MouseProc.V_MOUSE_SCREEN_Y >= stru_5175C.Top &&
                    MouseProc.V_MOUSE_SCREEN_Y <= stru_5175C.Bottom)
                {
                    V_MOUSE_HIDDEN = 1;
                    VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].Active = false;
                }
            }
        }

        /// <summary>
        /// Moves the selection of the first type 5 control. The index is stored in the panel's
        /// argument list at that control's BtnId.
        /// </summary>
        private static void w_ListBoxUpDown(MenuPanel panel, int delta)
        {
            ControlBase listBox = null;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                if (panel.Controls[i].Type == 5)
                {
                    listBox = panel.Controls[i];
                    break;
                }
            }
            if (listBox == null)
            {
                return;
            }
            // The cast needs the stored value to be an int.
            int index = (int)panel.field_6[listBox.BtnId] + delta;
            // Example: with 5 items, index 4 plus 1 gives 5, which becomes 4; index 0 minus 1
            // gives -1, which becomes 0.
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= ((ControlList)listBox).TextItems.Count)
            {
                index--;
            }
            panel.field_6[listBox.BtnId] = index;
            panel.w_DrawListControl();
        }
    }
}
