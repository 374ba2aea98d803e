using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using WinWar.Core.Core.Events;

namespace WinWar.Core
{
    /// <summary>
    /// The input event queue and the listener for each event slot. The platform posts events
    /// through w_SetSysEvent; w_GetSysEvent hands them out one at a time, with the pending mouse
    /// move first and a timer event each tick of the PC timer (18.2 a second); w_ProcessEvents
    /// gives each one to the listener of its slot.
    /// </summary>
    public class EventProc
    {
        private const double TICK_MS = 1000 / 18.2;

        public static EventProc Instance;

        internal static int V_EVENTS_MASK;
        internal static int V_EVENT_LIST_LENGTH = 32;
        internal static s_SysEvent V_MOUSE_MOVE_EVENT_PTR;
        internal static ushort V_MOUSE_X;
        internal static ushort V_MOUSE_Y;
        internal static s_SysEvent V_TIMER_EVENT = new s_SysEvent();

        public ListenerDelegate[] V_INPUT_LISTENERS = new ListenerDelegate[12];

        private readonly Queue<s_SysEvent> _events = new Queue<s_SysEvent>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private double _nextTick = TICK_MS;

        public EventProc()
        {
            Instance = this;
        }

        public void SubscribeListener(ListenerTypeEnum type, ListenerDelegate listener)
        {
            V_INPUT_LISTENERS[(int)type] = listener;
        }

        /// <summary>
        /// Queues a copy of the event, with the mouse position it happened at, unless its bit is
        /// masked out or the list is full.
        /// </summary>
        public void w_SetSysEvent(s_SysEvent sysEvent)
        {
            lock (_events)
            {
                if ((sysEvent.SenderId & V_EVENTS_MASK) == 0 && _events.Count < V_EVENT_LIST_LENGTH)
                {
                    var copy = sysEvent.Clone();
                    copy.MouseX = MouseProc.V_MOUSE_POSX;
                    copy.MouseY = MouseProc.V_MOUSE_POSY;
                    _events.Enqueue(copy);
                }
            }
        }

        /// <summary>
        /// Takes the pending mouse move (at the last position MouseProc.sub_330A0 set), else a
        /// due timer tick, else the oldest queued event.
        /// With nothing to hand out it waits a millisecond and returns false.
        /// </summary>
        public bool w_GetSysEvent(ref s_SysEvent args)
        {
            lock (_events)
            {
                if (V_MOUSE_MOVE_EVENT_PTR != null)
                {
                    args = V_MOUSE_MOVE_EVENT_PTR.Clone();
                    args.MouseX = V_MOUSE_X;
                    args.MouseY = V_MOUSE_Y;
                    V_MOUSE_MOVE_EVENT_PTR = null;
                    return true;
                }
                double now = _clock.Elapsed.TotalMilliseconds;
                if (now >= _nextTick)
                {
                    _nextTick = Math.Max(_nextTick, now - TICK_MS) + TICK_MS;
                    args = V_TIMER_EVENT.Clone();
                    args.MouseX = MouseProc.V_MOUSE_POSX;
                    args.MouseY = MouseProc.V_MOUSE_POSY;
                    return true;
                }
                if (_events.Count > 0)
                {
                    args = _events.Dequeue();
                    return true;
                }
            }
            Thread.Sleep(1);
            return false;
        }

        /// <summary>
        /// Hands every pending event to the listener of its slot.
        /// </summary>
        public void w_ProcessEvents()
        {
            s_SysEvent sysEvent = null;
            while (w_GetSysEvent(ref sysEvent))
            {
                ListenerDelegate listener = V_INPUT_LISTENERS[sysEvent.field_2];
                if (listener != null)
                {
                    listener(sysEvent);
                }
            }
        }

        public void w_Events_ClearQueue()
        {
            lock (_events)
            {
                _events.Clear();
                V_MOUSE_MOVE_EVENT_PTR = null;
            }
        }

        public void w_Events_ClearListeners()
        {
            Array.Clear(V_INPUT_LISTENERS, 0, V_INPUT_LISTENERS.Length);
        }
    }
}
