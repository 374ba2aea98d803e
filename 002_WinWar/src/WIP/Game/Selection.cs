using System;
using WinWar.Core;
using WinWar.Game;

namespace WinWar.WIP.Game
{
    /// <summary>
    /// The player's selected objects, at most four.
    /// </summary>
    internal class Selection
    {
        internal static MouseTypes V_ACTION_MOUSE_CURSOR;
        internal static bool V_IS_MULTISELECT_ALLOWED;
        internal static int[] V_SELECTED_CNT = new int[5];

        internal static s_Object w_GetFisrtSelectedObject()
        {
            throw new NotImplementedException();
        }

        internal static s_Object w_GetFisrtSelectedObject(int type)
        {
            throw new NotImplementedException();
        }

        internal static s_Object w_GetNextSelectedObject()
        {
            throw new NotImplementedException();
        }

        internal static void w_SelectObjects(int count, s_Object[] objects)
        {
            throw new NotImplementedException();
        }

        internal static void w_Select(int count, s_Object[] objects)
        {
            throw new NotImplementedException();
        }

        internal static void w_ResetSelection()
        {
            throw new NotImplementedException();
        }

        internal static void sub_20C6C()
        {
            throw new NotImplementedException();
        }

        internal static void sub_20CC0()
        {
            throw new NotImplementedException();
        }
    }
}
