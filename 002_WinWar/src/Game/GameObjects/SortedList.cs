using System;
using System.Collections.Generic;

namespace WinWar.Game.GameObjects {
    using WinWar.Core;

    /// <summary>
    /// Objects kept in ascending MapY order for drawing. Inactive objects sort as row 0, and a null
    /// marks the end of the list.
    /// </summary>
    public class SortedList
        {
            /// <summary>
            /// The list holds at most 199 objects, because a null slot must always follow the last
            /// one.
            /// </summary>
            private s_Object[] V_MAP_OBJECT_LIST = new s_Object[200];

            internal void w_SortList_Add(s_Object newObject) {
                Int32 v1 = 0;
                if (V_MAP_OBJECT_LIST[0] != null) {
                    while (true) {
                        s_Object ecx = V_MAP_OBJECT_LIST[v1];
                        Int64 fl_34 = 0;
                        if ((ecx.Flags & ObjectFlags.Inactive207) != 0) {
                            fl_34 = 0;
                        } else {
                            fl_34 = ecx.MapY;
                        }
                        Int64 fl_31 = 0;
                        if ((newObject.Flags & ObjectFlags.Inactive207) != 0) {
                            fl_31 = 0;
                        } else {
                            fl_31 = newObject.MapY;
                        }
                        // The new object goes before the first object whose row is not lower.
                        // Later ones are shifted up one slot by swapping them through until the
                        // null.
                        if (fl_31 <= fl_34) {
                            do {
                                s_Object temp = V_MAP_OBJECT_LIST[v1];
                                V_MAP_OBJECT_LIST[v1++] = newObject;
                                newObject = temp;
                            } while (V_MAP_OBJECT_LIST[v1] != null);
                            break;
                        }
                        v1++;
                        if (V_MAP_OBJECT_LIST[v1] == null) {
                            break;
                        }
                    }
                }
                // The terminator is written after the last position, so adding to an empty list
                // gives list[0] = obj and list[1] = null.
                V_MAP_OBJECT_LIST[v1 + 1] = null;
                V_MAP_OBJECT_LIST[v1] = newObject;
            }

            internal void w_SortList_Remove(s_Object obj) {
                Int32 v1 = 0;
                while (V_MAP_OBJECT_LIST[v1] != null) {
                    // Matched by reference; only the first occurrence is removed and the rest are
                    // shifted down.
                    if (V_MAP_OBJECT_LIST[v1] == obj) {
                        while (V_MAP_OBJECT_LIST[v1 + 1] != null) {
                            V_MAP_OBJECT_LIST[v1] = V_MAP_OBJECT_LIST[v1 + 1];
                            v1++;
                        }
                        V_MAP_OBJECT_LIST[v1] = null;
                        break;
                    }
                    v1++;
                }
            }

            /// <summary>
            /// One insertion pass that moves each out-of-order object back toward the front, for
            /// rows that changed after insertion.
            /// </summary>
            internal void w_SortList_Sort() {
                Int32 v1 = 0;
                while (v1 + 1 < V_MAP_OBJECT_LIST.Length && V_MAP_OBJECT_LIST[v1] != null && V_MAP_OBJECT_LIST[v1+1] != null) {
                    Int64 fl_25 = 0;
                    if ((V_MAP_OBJECT_LIST[v1+1].Flags & ObjectFlags.Inactive207) == 0) {
                        fl_25 = V_MAP_OBJECT_LIST[v1+1].MapY;
                    }
                    Int64 fl_30 = 0;
                    if ((V_MAP_OBJECT_LIST[v1].Flags & ObjectFlags.Inactive207) == 0) {
                        fl_30 = V_MAP_OBJECT_LIST[v1].MapY;
                    }
                    if (fl_25 < fl_30) {
                        Int32 v2 = v1;
                        while (fl_25 < fl_30) {
                            s_Object temp = V_MAP_OBJECT_LIST[v2 + 1];
                            V_MAP_OBJECT_LIST[v2 + 1] = V_MAP_OBJECT_LIST[v2];
                            V_MAP_OBJECT_LIST[v2] = temp;
                            v2--;
                            // Stops once the element has reached slot 0.
                            if (v2 < 0)
                                break;
                            fl_25 = 0;
                            if ((V_MAP_OBJECT_LIST[v2 + 1].Flags & ObjectFlags.Inactive207) == 0) {
                                fl_25 = V_MAP_OBJECT_LIST[v2 + 1].MapY;
                            }
                            fl_30 = 0;
                            if ((V_MAP_OBJECT_LIST[v2].Flags & ObjectFlags.Inactive207) == 0) {
                                fl_30 = V_MAP_OBJECT_LIST[v2].MapY;
                            }
                        }
                    }
                    v1++;
                }
            }

            public void Clear() {
                for (Int32 v1 = 0; v1 < V_MAP_OBJECT_LIST.Length; v1++) {
                    V_MAP_OBJECT_LIST[v1] = null;
                }
            }

            public s_Object this[Int32 index] {
                get {
                    // Reading past the end gives null instead of throwing, so callers can stop at
                    // the first null.
                    if (index >= V_MAP_OBJECT_LIST.Length) {
                        return null;
                    }
                    return V_MAP_OBJECT_LIST[index];
                }
            }
        }
}
