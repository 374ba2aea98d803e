/*
 * Groups parameterless static methods whose bodies are empty, so each call returns at once with no
 * effect.
 */
namespace WinWar.WIP.Empty
{
    class NeedNo
    {
        internal static void w_Modem_GetBaudsType() { }
        internal static void w_FileIOerror() { }
        internal static void w_FileWrite() { }
        internal static void w_FlicOverrun() { }
        internal static void w_InitKeyboard() { }
        internal static void w_OpenFile() { }
        internal static void w_SetVideoMode() { }
        internal static void w_InitMouse() { }
        internal static void sub_20448() { }
    }
}
