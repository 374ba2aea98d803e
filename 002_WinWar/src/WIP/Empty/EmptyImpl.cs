/*
 * Holds a byte checked against one value to print a console marker, and a query that always
 * returns false.
 */
using WinWar.Core;

namespace WinWar.WIP.Empty
{
    class EmptyImpl
    {
        static byte V_CHECK_VALUE = 79;
        internal static void sub_12C48()
        {
            if (V_CHECK_VALUE == 84)
                ErrorProc.w_PrintConsole("CHECK:1");
        }
        internal static bool sub_145DD()
        {
            return false;
        }
    }
}
