// Stands in for Android's android.os.Handler: Android itself doesn't run here.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// Runs a callback after a delay on a timer; RemoveCallbacks cancels the ones still waiting.
    /// </summary>
    public class Handler
    {
        private readonly List<KeyValuePair<Action, Timer>> _pending = new List<KeyValuePair<Action, Timer>>();

        public bool PostDelayed(Action action, long delayMillis)
        {
            lock (_pending)
            {
                Timer timer = null;
                // The action runs on a thread-pool timer thread in this stub, unlike Android,
                // which runs it on the handler's looper thread.
                timer = new Timer(_ =>
                {
                    lock (_pending)
                    {
                        if (!_pending.Remove(new KeyValuePair<Action, Timer>(action, timer)))
                        {
                            return;
                        }
                    }
                    timer.Dispose();
                    action();
                });
                _pending.Add(new KeyValuePair<Action, Timer>(action, timer));
                timer.Change(delayMillis, Timeout.Infinite);
            }
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            lock (_pending)
            {
                foreach (var entry in _pending.FindAll(e => e.Key == action))
                {
                    entry.Value.Dispose();
                    _pending.Remove(entry);
                }
            }
        }
    }
}
