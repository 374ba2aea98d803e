namespace WinWar.Core
{
    /// <summary>
    /// Scan codes of the keys looked up in KeyboardProc.V_KEY_PRESSED_STATES.
    /// </summary>
    public enum KCODE
    {
        ESC = 1,

        CONTROL = 29,

        BREAK = 70
    }
}
