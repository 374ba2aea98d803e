/*
 * Keeps up to 200 map objects in a null-terminated array ordered by row. An object with the
 * Inactive207 flag counts as row 0; any other object counts as its MapY. w_SortList_Add inserts in
 * place, w_SortList_Remove closes the gap, and w_SortList_Sort re-orders after rows change, each
 * walking only up to the first null slot. Readers index the list and stop at the first null.
 */
using System;
using System.Collections.Generic;

namespace WinWar.Game.GameObjects {
    using WinWar.Core;

    public class SortedList
        {
            /// <summary>
            /// Entries are packed from slot 0 with no gaps, and the first null marks the end.
            /// </summary>
            private s_Object[] V_MAP_OBJECT_LIST = new s_Object[200];

            /// <summary>
            /// Inserts before the first entry whose row is at least the new row, so an equal row
            /// goes ahead of existing ones. Example with rows [3,5,8] and a new row 5: the walk
            /// stops at slot 1, and the list becomes [3, new 5, old 5, 8].
            /// </summary>
            internal void w_SortList_Add(s_Object newObject) {
                Int32 index = 0;
                if (V_MAP_OBJECT_LIST[0] != null) {
                    while (true) {
                        s_Object listed = V_MAP_OBJECT_LIST[index];
                        Int64 listedRow = 0;
                        if ((listed.Flags & ObjectFlags.Inactive207) != 0) {
                            listedRow = 0;
                        } else {
                            listedRow = listed.MapY;
                        }
                        Int64 newRow = 0;
                        if ((newObject.Flags & ObjectFlags.Inactive207) != 0) {
                            newRow = 0;
                        } else {
                            newRow = newObject.MapY;
                        }
                        if (newRow <= listedRow) {
                            // Each swap hands the displaced entry on to the next slot. When the
                            // loop meets the terminating null, newObject holds the former last
                            // entry and index points at that null.
                            do {
                                s_Object temp = V_MAP_OBJECT_LIST[index];
                                V_MAP_OBJECT_LIST[index++] = newObject;
                                newObject = temp;
                            } while (V_MAP_OBJECT_LIST[index] != null);
                            break;
                        }
                        index++;
                        if (V_MAP_OBJECT_LIST[index] == null) {
                            break;
                        }
                    }
                }
                // Writes the new terminator before the last entry, so the list stays
                // null-terminated. An empty list, or a row larger than all others, lands here
                // directly with index at the old end.
                V_MAP_OBJECT_LIST[index + 1] = null;
                V_MAP_OBJECT_LIST[index] = newObject;
            }

            /// <summary>
            /// Matches by reference and removes only the first match; the later entries shift down
            /// one slot. An object not in the list leaves it unchanged.
            /// </summary>
            internal void w_SortList_Remove(s_Object obj) {
                Int32 index = 0;
                while (V_MAP_OBJECT_LIST[index] != null) {
                    if (V_MAP_OBJECT_LIST[index] == obj) {
                        while (V_MAP_OBJECT_LIST[index + 1] != null) {
                            V_MAP_OBJECT_LIST[index] = V_MAP_OBJECT_LIST[index + 1];
                            index++;
                        }
                        V_MAP_OBJECT_LIST[index] = null;
                        break;
                    }
                    index++;
                }
            }

            /// <summary>
            /// Insertion sort over the filled prefix. Rows are read fresh, so objects whose MapY or
            /// Inactive207 flag changed move to their new place. A smaller row is swapped backwards
            /// until the row before it is not larger. Equal rows are never swapped, so their order
            /// is kept.
            /// </summary>
            internal void w_SortList_Sort() {
                Int32 index = 0;
                while (index + 1 < V_MAP_OBJECT_LIST.Length && V_MAP_OBJECT_LIST[index] != null && V_MAP_OBJECT_LIST[index+1] != null) {
                    Int64 nextRow = 0;
                    if ((V_MAP_OBJECT_LIST[index+1].Flags & ObjectFlags.Inactive207) == 0) {
                        nextRow = V_MAP_OBJECT_LIST[index+1].MapY;
                    }
                    Int64 row = 0;
                    if ((V_MAP_OBJECT_LIST[index].Flags & ObjectFlags.Inactive207) == 0) {
                        row = V_MAP_OBJECT_LIST[index].MapY;
                    }
                    if (nextRow < row) {
                        Int32 back = index;
                        while (nextRow < row) {
                            s_Object temp = V_MAP_OBJECT_LIST[back + 1];
                            V_MAP_OBJECT_LIST[back + 1] = V_MAP_OBJECT_LIST[back];
                            V_MAP_OBJECT_LIST[back] = temp;
                            back--;
                            // Stops once the element has reached slot 0.
                            if (back < 0)
                                break;
                            nextRow = 0;
                            if ((V_MAP_OBJECT_LIST[back + 1].Flags & ObjectFlags.Inactive207) == 0) {
                                nextRow = V_MAP_OBJECT_LIST[back + 1].MapY;
                            }
                            row = 0;
                            if ((V_MAP_OBJECT_LIST[back].Flags & ObjectFlags.Inactive207) == 0) {
                                row = V_MAP_OBJECT_LIST[back].MapY;
                            }
                        }
                    }
                    index++;
                }
            }

            public void Clear() {
                for (Int32 index = 0; index < V_MAP_OBJECT_LIST.Length; index++) {
                    V_MAP_OBJECT_LIST[index] = null;
                }
            }

            /// <summary>
            /// An index at or past 200 returns null like an empty slot; a negative index still
            /// throws IndexOutOfRangeException.
            /// </summary>
            public s_Object this[Int32 index] {
                get {
                    if (index >= V_MAP_OBJECT_LIST.Length) {
                        return null;
                    }
                    return V_MAP_OBJECT_LIST[index];
                }
            }
        }
}
