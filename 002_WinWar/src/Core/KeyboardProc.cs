using System;
using WinWar.Core.Core.Events;

namespace WinWar.Core
{
    /// <summary>
    /// The keyboard: PC scan codes come in (a release is the code with 0x80 set), the pressed
    /// state of each key is kept, and each key press goes to the event queue as a keyboard event
    /// (sender 128) with the shift state and its character.
    /// </summary>
    public class KeyboardProc
    {
        internal static byte[] V_KEY_PRESSED_STATES = new byte[256];

        /// <summary>
        /// The BIOS shift state: 1 right shift, 2 left shift, 4 control, 8 alt.
        /// </summary>
        private static byte V_SHIFT_STATE;

        private const string V_KEYS = "\0\x1b" + "1234567890-=\b\tqwertyuiop[]\r\0asdfghjkl;'`\0\\zxcvbnm,./\0*\0 ";
        private const string V_SHIFT_KEYS = "\0\x1b" + "!@#$%^&*()_+\b\tQWERTYUIOP{}\r\0ASDFGHJKL:\"~\0|ZXCVBNM<>?\0*\0 ";

        internal static bool IsKeyPressed(int scanCode)
        {
            return V_KEY_PRESSED_STATES[scanCode] != 0;
        }

        public static void w_KeyboardSubroutine(int scanCode)
        {
            int key = scanCode & 0x7F;
            bool isPressed = (scanCode & 0x80) == 0;
            V_KEY_PRESSED_STATES[key] = (byte)(isPressed ? 1 : 0);
            byte shiftBit = key == (int)KeyboardKeys.RightShift ? (byte)1 : key == (int)KeyboardKeys.LeftShift ? (byte)2 : key == (int)KCODE.CONTROL ? (byte)4 : key == 0x38 ? (byte)8 : (byte)0;
            if (shiftBit != 0)
            {
                V_SHIFT_STATE = (byte)(isPressed ? V_SHIFT_STATE | shiftBit : V_SHIFT_STATE & ~shiftBit);
                return;
            }
            if (isPressed)
            {
                var sysEvent = new s_SysEvent { SenderId = 128, field_2 = 0, KeyboardState = (byte)key, KeyboardStateEx = V_SHIFT_STATE };
                w_KeyToChar(ref sysEvent);
                EventProc.Instance.w_SetSysEvent(sysEvent);
            }
        }

        /// <summary>
        /// Sets Char to the key's character on a US keyboard, shifted when a shift key is held;
        /// a key with no character gets Char 0 and its scan code in field_B.
        /// </summary>
        internal static void w_KeyToChar(ref s_SysEvent sysEvent)
        {
            int key = sysEvent.KeyboardState;
            string keys = (sysEvent.KeyboardStateEx & 3) != 0 ? V_SHIFT_KEYS : V_KEYS;
            sysEvent.Char = key < keys.Length ? (byte)keys[key] : (byte)0;
            sysEvent.field_B = sysEvent.Char == 0 ? (byte)key : (byte)0;
        }

        internal static void w_ResetKeyboard()
        {
            Array.Clear(V_KEY_PRESSED_STATES, 0, V_KEY_PRESSED_STATES.Length);
            V_SHIFT_STATE = 0;
        }
    }
}
