/*
 * Runs the restore routine with argument 1, then throws the message as an exception, so
 * w_PrintConsole never returns normally.
 */
using System;

namespace WinWar.Core
{
    internal class ErrorProc
    {
        internal static string V_ERROR_PTR;

        internal static void w_PrintConsole(string str)
        {
            RestoreProc.w_CallRestore(1);
            throw new Exception(str);
        }
    }
}
