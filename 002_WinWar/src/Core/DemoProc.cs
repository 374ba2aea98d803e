/*
 * Forwards input events from a fixed handler table to the listeners in
 * EventProc.Instance.V_INPUT_LISTENERS and runs an idle countdown that can switch the main state
 * to demo mode. Keyboard, paint and most mouse events reset the countdown to 270. Timer events
 * decrement it only while the main menu waits for the user and no demo is running. w_StartDemo
 * steps through V_DEMO_LEVELS, which alternates intro entries with map entries, and sets the main
 * state and level id for the chosen entry. word_5942E records which mouse buttons are held, so
 * keyboard input and further presses are held back until release.
 */
using WinWar.Core.Core.Events;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.Core.VideoSystem;

namespace WinWar.Core
{
    internal class DemoProc
    {
        /// <summary>
        /// Countdown in timer ticks, reset to 270 by input and by w_StartDemo; reaching zero in
        /// OnTimerEvent requests demo mode.
        /// </summary>
        internal static int V_DEMO_MODE_TIMER = 270;
        /// <summary>
        /// Index of the entry last started; it begins at -1 so the first w_StartDemo call picks
        /// entry 0.
        /// </summary>
        private static int V_CUR_DEMO_LEVEL = -1;
        /// <summary>
        /// Set by w_StartDemo; while true, OnTimerEvent stops counting down.
        /// </summary>
        internal static bool V_IS_DEMO;

        /// <summary>
        /// Skip entries, which show the intro, alternate with map entries holding a level id; the
        /// null entry at the end makes w_StartDemo wrap to entry 0.
        /// </summary>
        private static s_DemoLevel[] V_DEMO_LEVELS = new[]
        {
            new s_DemoLevel(w_SkipDemoLevel, 0),
            new s_DemoLevel(w_ProcessDemoLevel, 0x8F),
            new s_DemoLevel(w_SkipDemoLevel, 0),
            new s_DemoLevel(w_ProcessDemoLevel, 0x90),
            new s_DemoLevel(w_SkipDemoLevel, 0),
            new s_DemoLevel(w_ProcessDemoLevel, 0x91),
            new s_DemoLevel(w_SkipDemoLevel, 0),
            new s_DemoLevel(w_ProcessDemoLevel, 0x92),
            new s_DemoLevel(null, 0)
        };

        /// <summary>
        /// Handler table by event index: each handler forwards to the listener at the same index of
        /// EventProc.Instance.V_INPUT_LISTENERS, with indices 4 and 6 going to the button-down
        /// handler and 5 and 7 to the button-up handler; indices 1, 2 and 9 have no handler.
        /// </summary>
        internal static ListenerDelegate[] off_51770 = new ListenerDelegate[]
        {
            OnKeyboardEvent,
            null,
            null,
            OnPaintEvent,
            OnMouseButtonDown,
            OnMouseButtonUp,
            OnMouseButtonDown,
            OnMouseButtonUp,
            OnTimerEvent,
            null,
            DoubleClick
        };

        /// <summary>
        /// Bit 1 is set while button 4 is held and bit 2 while button 6 is held; any set bit blocks
        /// keyboard forwarding and new button-down events.
        /// </summary>
        public static int word_5942E;
        /// <summary>
        /// When non-zero, the music and sound toggle keys work even when this instance is not the
        /// server.
        /// </summary>
        public static int word_5942C;

        private static void DoubleClick(s_SysEvent data)
        {
            if (EventProc.Instance.V_INPUT_LISTENERS[10] != null)
            {
                EventProc.Instance.V_INPUT_LISTENERS[10](data);
            }
        }

        internal static void w_ResetDemoTimer()
        {
            V_DEMO_MODE_TIMER = 270;
        }

        /// <summary>
        /// Advances to the next entry and runs it: from -1 it runs entry 0 (intro), the next call
        /// runs entry 1 (level 0x8F), and after entry 7 the index reaches the null entry at 8 and
        /// wraps to 0. The loop repeats while the proc returns false, though both shown procs
        /// return true.
        /// </summary>
        internal static void w_StartDemo()
        {
            V_CUR_DEMO_LEVEL++;
            V_IS_DEMO = true;
            bool res = false;
            while (!res)
            {
                if (V_DEMO_LEVELS[V_CUR_DEMO_LEVEL].ProcessProc == null)
                {
                    V_CUR_DEMO_LEVEL = 0;
                }

                res = V_DEMO_LEVELS[V_CUR_DEMO_LEVEL].ProcessProc();
            }

            V_DEMO_MODE_TIMER = 270;
        }

        private static bool w_SkipDemoLevel()
        {
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_ShowIntro;
            return true;
        }

        /// <summary>
        /// Sets up a demo map with the level id of the current table entry, and sets the network
        /// flags so this instance is an unconnected server.
        /// </summary>
        private static bool w_ProcessDemoLevel()
        {
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
            LevelProc.V_COUNTERS.V_CUR_LEVEL_ID = V_DEMO_LEVELS[V_CUR_DEMO_LEVEL].LevelId;
            NetProc.V_NET_IS_CONNECTED = false;
            NetProc.V_NET_IS_SERVER = true;
            LevelProc.V_COUNTERS.IsCustomMap = 0;
            NetProc.Session.V_SESSION_IS_SERVER = true;
            return true;
        }

        private static void OnKeyboardEvent(s_SysEvent data)
        {
            // If bit 8 of the extended state is set, bits 4 and 8 are cleared and bit 4 is set, so
            // both forms give the same combined code.
            int ex = data.KeyboardStateEx & 8;
            if (ex != 0)
            {
                ex = (data.KeyboardStateEx & 243) | 4;
                data.KeyboardStateEx = (byte)ex;
            }

            // The extended state goes in the high byte, e.g. extended 4 and state 50 give 1074.
            ex = (data.KeyboardStateEx * 256) + data.KeyboardState;
            // Nothing is forwarded while a mouse button is held or for code 41, but the timer is
            // still reset below.
            if (word_5942E == 0 && ex != 41)
            {
                if (ex == 1074)
                {
                    // The toggle needs word_5942C set or this instance acting as server; the key
                    // is consumed either way.
                    if (word_5942C != 0 || NetProc.V_NET_IS_SERVER)
                    {
                        MusicProc.w_SwitchMusic();
                    }

                    w_ResetDemoTimer();
                    return;
                }

                if (ex == 1055)
                {
                    if (word_5942C != 0 || NetProc.V_NET_IS_SERVER)
                    {
                        SoundProc.w_SwitchSound();
                    }

                    w_ResetDemoTimer();
                    return;
                }

                if (EventProc.Instance.V_INPUT_LISTENERS[0] != null)
                {
                    EventProc.Instance.V_INPUT_LISTENERS[0](data);
                }
            }

            w_ResetDemoTimer();
        }

        /// <summary>
        /// While any button bit is set, the event is ignored entirely, with no timer reset; a press
        /// of 6 or 4 marks its bit before forwarding.
        /// </summary>
        private static void OnMouseButtonDown(s_SysEvent data)
        {
            if (word_5942E == 0)
            {
                if (data.field_2 == 6)
                {
                    word_5942E |= 2;
                    if (EventProc.Instance.V_INPUT_LISTENERS[6] != null)
                    {
                        EventProc.Instance.V_INPUT_LISTENERS[6](data);
                    }
                }
                else if (data.field_2 == 4)
                {
                    word_5942E |= 1;
                    if (EventProc.Instance.V_INPUT_LISTENERS[4] != null)
                    {
                        EventProc.Instance.V_INPUT_LISTENERS[4](data);
                    }
                }

                w_ResetDemoTimer();
            }
        }

        /// <summary>
        /// A release is forwarded only if the matching press set its bit, so unpaired releases are
        /// dropped; the timer is reset for every release.
        /// </summary>
        private static void OnMouseButtonUp(s_SysEvent data)
        {
            if (data.field_2 == 7)
            {
                if ((word_5942E & 2) != 0)
                {
                    word_5942E &= 253;
                    if (EventProc.Instance.V_INPUT_LISTENERS[7] != null)
                    {
                        EventProc.Instance.V_INPUT_LISTENERS[7](data);
                    }
                }
            }
            else if (data.field_2 == 5)
            {
                if ((word_5942E & 1) != 0)
                {
                    word_5942E &= 254;
                    if (EventProc.Instance.V_INPUT_LISTENERS[5] != null)
                    {
                        EventProc.Instance.V_INPUT_LISTENERS[5](data);
                    }
                }
            }

            w_ResetDemoTimer();
        }

        private static void OnTimerEvent(s_SysEvent data)
        {
            if (EventProc.Instance.V_INPUT_LISTENERS[8] != null)
            {
                EventProc.Instance.V_INPUT_LISTENERS[8](data);
            }

            // The countdown runs only while the menu waits for input and no demo runs; after 270
            // ticks without input, the main state becomes demo mode.
            if (MainMenuControlMain.V_IS_MENU_WAIT_USER && !V_IS_DEMO)
            {
                V_DEMO_MODE_TIMER--;
                if (V_DEMO_MODE_TIMER == 0)
                {
                    MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_DemoMode;
                }
            }
        }

        private static void OnPaintEvent(s_SysEvent data)
        {
            if (EventProc.Instance.V_INPUT_LISTENERS[3] != null)
            {
                EventProc.Instance.V_INPUT_LISTENERS[3](data);
            }

            // Paint events also count as activity and restart the idle countdown.
            w_ResetDemoTimer();
        }
    }
}
