using System;
using WinWar.Core.Core.Events;

namespace WinWar.Core
{
    /// <summary>
    /// The keyboard: the pressed state of each scan code, and key events for the event queue.
    /// </summary>
    public class KeyboardProc
    {
        internal static byte[] V_KEY_PRESSED_STATES = new byte[256];

        internal static bool IsKeyPressed(int scanCode)
        {
            return V_KEY_PRESSED_STATES[scanCode] != 0;
        }

        public static void w_KeyboardSubroutine(int scanCode)
        {
            throw new NotImplementedException();
        }

        internal static void w_KeyToChar(ref s_SysEvent sysEvent)
        {
            throw new NotImplementedException();
        }

        internal static void w_ResetKeyboard()
        {
            Array.Clear(V_KEY_PRESSED_STATES, 0, V_KEY_PRESSED_STATES.Length);
        }
    }
}
