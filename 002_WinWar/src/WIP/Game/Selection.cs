using System;
using WinWar.Core;
using WinWar.Game;
using WinWar.Network;

namespace WinWar.WIP.Game
{
    /// <summary>
    /// Each player's selected objects, at most four. A selection is asked for through the
    /// network commands and made when the command comes round, for the player whose command it
    /// is (NetProc.V_CURRENT_PLAYER); the objects this side has selected carry
    /// ObjectFlags.Selection0.
    /// </summary>
    internal class Selection
    {
        internal static MouseTypes V_ACTION_MOUSE_CURSOR;
        internal static bool V_IS_MULTISELECT_ALLOWED = true;
        internal static int[] V_SELECTED_CNT = new int[2];

        private static s_Object[][] V_SELECTED = { new s_Object[4], new s_Object[4] };
        private static int[] V_SELECTED_NEXT = new int[2];

        internal static s_Object w_GetFirstSelectedObject()
        {
            V_SELECTED_NEXT[NetProc.V_CURRENT_PLAYER] = 0;
            return w_GetNextSelectedObject();
        }

        /// <summary>
        /// The same as without the argument, which is not used.
        /// </summary>
        internal static s_Object w_GetFirstSelectedObject(int type)
        {
            return w_GetFirstSelectedObject();
        }

        internal static s_Object w_GetNextSelectedObject()
        {
            int player = NetProc.V_CURRENT_PLAYER;
            if (V_SELECTED_NEXT[player] >= V_SELECTED_CNT[player])
            {
                return null;
            }
            return V_SELECTED[player][V_SELECTED_NEXT[player]++];
        }

        /// <summary>
        /// Asks for the objects to be selected.
        /// </summary>
        internal static void w_SelectObjects(int count, s_Object[] objects)
        {
            NetProc.w_NetSendCommand3(count, objects);
        }

        /// <summary>
        /// Makes the objects the selection of the current player.
        /// </summary>
        internal static void w_Select(int count, s_Object[] objects)
        {
            int player = NetProc.V_CURRENT_PLAYER;
            w_Deselect(player);
            for (int i = 0; i < count && i < 4; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }
                V_SELECTED[player][V_SELECTED_CNT[player]++] = objects[i];
                if (player == 0)
                {
                    objects[i].Flags |= ObjectFlags.Selection0;
                }
            }
            if (player == 0)
            {
                LeftBarProc.w_SelectObject3(V_SELECTED[0][0]);
            }
            LeftBarProc.V_REFRESH_LEFTBAR = true;
        }

        /// <summary>
        /// Takes an object that left play out of every player's selection.
        /// </summary>
        internal static void w_Unselect(s_Object obj)
        {
            for (int player = 0; player < V_SELECTED.Length; player++)
            {
                int index = Array.IndexOf(V_SELECTED[player], obj, 0, V_SELECTED_CNT[player]);
                if (index < 0)
                {
                    continue;
                }
                Array.Copy(V_SELECTED[player], index + 1, V_SELECTED[player], index, V_SELECTED_CNT[player] - index - 1);
                V_SELECTED[player][--V_SELECTED_CNT[player]] = null;
                if (player == 0)
                {
                    LeftBarProc.w_SelectObject3(V_SELECTED[0][0]);
                }
            }
        }

        internal static void w_ResetSelection()
        {
            w_Deselect(0);
            w_Deselect(1);
            // Objects keep the flags they were saved with, so a loaded one may still be marked.
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                LevelProc.V_OBJECTS_PTR[i].Flags &= ~ObjectFlags.Selection0;
            }
            LeftBarProc.w_SelectObject3(null);
            V_IS_MULTISELECT_ALLOWED = true;
        }

        /// <summary>
        /// Leaves a building or target mode: several objects may be selected again.
        /// </summary>
        internal static void sub_20C6C()
        {
            V_IS_MULTISELECT_ALLOWED = true;
        }

        /// <summary>
        /// Enters a building or target mode: a click picks a place or a target, not a selection.
        /// </summary>
        internal static void sub_20CC0()
        {
            V_IS_MULTISELECT_ALLOWED = false;
        }

        private static void w_Deselect(int player)
        {
            for (int i = 0; i < V_SELECTED_CNT[player]; i++)
            {
                if (player == 0)
                {
                    V_SELECTED[player][i].Flags &= ~ObjectFlags.Selection0;
                }
                V_SELECTED[player][i] = null;
            }
            V_SELECTED_CNT[player] = 0;
            V_SELECTED_NEXT[player] = 0;
        }
    }
}
