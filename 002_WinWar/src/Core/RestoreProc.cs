/*
 * Keeps up to 16 callbacks. w_SetupRestore fills the first empty slot and returns false once all
 * slots are taken. w_CallRestore runs each callback in slot order with the same argument, then
 * drops the whole list, so callbacks must be registered again; a callback added twice runs twice.
 */
namespace WinWar.Core
{
    internal class RestoreProc
    {
        private static SimpleArgDelegate[] V_RESTORE_DATA;
        internal static bool w_SetupRestore(SimpleArgDelegate callback)
        {
            if (V_RESTORE_DATA == null)
            {
                V_RESTORE_DATA = new SimpleArgDelegate[0x10];
            }

            for(int count = 0; count < V_RESTORE_DATA.Length; count++)
            {
                if (V_RESTORE_DATA[count] == null)
                {
                    V_RESTORE_DATA[count] = callback;
                    return true;
                }
            }

            return false;
        }

        internal static void w_CallRestore(int arg)
        {
            if(V_RESTORE_DATA == null)
            {
                return;
            }

            for(int count = 0; count < V_RESTORE_DATA.Length; count++)
            {
                if(V_RESTORE_DATA[count] != null)
                {
                    V_RESTORE_DATA[count].Invoke(arg);
                }
            }
            V_RESTORE_DATA = null;
        }
    }
}
