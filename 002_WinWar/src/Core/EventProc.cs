using System;
using System.Collections.Generic;
using WinWar.Core.Core.Events;

namespace WinWar.Core
{
    /// <summary>
    /// The input event queue and the listener for each event slot. The platform posts events
    /// through w_SetSysEvent; w_ProcessEvents hands each one to its listener.
    /// </summary>
    public class EventProc
    {
        public static EventProc Instance;

        internal static int V_EVENTS_MASK;
        internal static int V_EVENT_LIST_LENGTH = 32;
        internal static s_SysEvent V_MOUSE_MOVE_EVENT_PTR;
        internal static ushort V_MOUSE_X;
        internal static ushort V_MOUSE_Y;
        internal static s_SysEvent V_TIMER_EVENT = new s_SysEvent();

        public ListenerDelegate[] V_INPUT_LISTENERS = new ListenerDelegate[12];

        private readonly Queue<s_SysEvent> _events = new Queue<s_SysEvent>();

        public EventProc()
        {
            Instance = this;
        }

        public void SubscribeListener(ListenerTypeEnum type, ListenerDelegate listener)
        {
            V_INPUT_LISTENERS[(int)type] = listener;
        }

        /// <summary>
        /// Queues a copy of the event unless its bit is masked out or the list is full.
        /// </summary>
        public void w_SetSysEvent(s_SysEvent sysEvent)
        {
            lock (_events)
            {
                if ((sysEvent.SenderId & V_EVENTS_MASK) == 0 && _events.Count < V_EVENT_LIST_LENGTH)
                {
                    _events.Enqueue(sysEvent.Clone());
                }
            }
        }

        /// <summary>
        /// Takes the pending mouse move first, then the oldest queued event.
        /// </summary>
        public bool w_GetSysEvent(ref s_SysEvent args)
        {
            lock (_events)
            {
                if (V_MOUSE_MOVE_EVENT_PTR != null)
                {
                    args = V_MOUSE_MOVE_EVENT_PTR.Clone();
                    args.field_2 = (int)ListenerTypeEnum.MouseMove;
                    V_MOUSE_MOVE_EVENT_PTR = null;
                    return true;
                }
                if (_events.Count == 0)
                {
                    return false;
                }
                args = _events.Dequeue();
                return true;
            }
        }

        /// <summary>
        /// Hands every pending event to its listener, then the timer event to the timer listener.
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
            if (V_INPUT_LISTENERS[V_TIMER_EVENT.field_2] != null)
            {
                V_INPUT_LISTENERS[V_TIMER_EVENT.field_2](V_TIMER_EVENT);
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
