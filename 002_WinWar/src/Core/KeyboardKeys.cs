namespace WinWar.Core
{
    /// <summary>
    /// Scan codes of the keys looked up in KeyboardProc.V_KEY_PRESSED_STATES.
    /// </summary>
    public enum KeyboardKeys
    {
        LeftShift = 0x2A,

        RightShift = 0x36
    }
}
