/*
 * Picks a custom map through panel 384 and, when connected, uses the same alternating control
 * rounds as the army and race pages. The panel arguments come from two static arrays that hold the
 * selection, the type and a saved selection per type. The type delegates rebuild the list control
 * from null-separated runs of names. A changed selection or type is copied back into the arrays
 * and into V_COUNTERS.
 */
using System;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Network;
using static WinWar.Controls.FormBase;
using static WinWar.Core.LevelProc;

namespace WinWar.MainMenu.Pages
{
    class MainMenuControlSetMap : MenuPageBase
    {
        public MainMenuControlSetMap(NetworkSession session) : base(session) { }

        public override void Run()
        {
            bool wasServer = NetProc.V_NET_IS_SERVER;
            word_51768 = 0;
            ShowMapPanel();
            if (_session.V_SESSION_IS_CONNECTED)
            {
                while (true)
                {
                    word_593CE = false;
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                    ShowMapPanel();
                    if (word_593CE == false)
                        break;
                }
                if (NetProc.V_NET_IS_SERVER != wasServer)
                {
                    NetProc.V_NET_IS_SERVER = !NetProc.V_NET_IS_SERVER;
                    w_ShowSystemControlMsg();
                }
            }
            word_51768 = 1;
            VideoProc.w_ProcessScreenImages();
            V_CUR_MAIN_MENU = MainMenuProc.byte_593DB;
        }

        static void SelectMapType1(s_MenuResource menu)
        {
            SelectMapType(menu, 1);
        }

        static void SelectMapType0(s_MenuResource menu)
        {
            SelectMapType(menu, 0);
        }

        static void SelectMapType(s_MenuResource menu, int type)
        {
            // These indices match ShowMapPanel's arguments: 0 is the selection, 5 the type, and 7
            // to 10 the saved selections of types 0 to 3. The current selection is parked under
            // the old type, and the new type's saved selection is restored.
            int oldType = (int)menu.field_6[5];
            menu.field_6[7 + oldType] = menu.field_6[0];
            menu.field_6[0] = menu.field_6[7 + type];
            menu.field_6[5] = type;
            int index = 0;
            // The list to refill is the first control whose Type is 5.
            while (menu.Controls[index].Type != 5) { index += 1; }
            ControlList list = (ControlList)menu.Controls[index];
            index = 0;
            // Runs type times, each pass skipping one null-terminated run of names in field_1A;
            // for type 2 the index ends just past the second null.
            while (--type != -1)
            {
                while (menu.field_1A[index] != null) { index += 1; }
                index += 1;
            }
            list.TextItems.Clear();
            while (menu.field_1A[index] != null)
            {
                list.TextItems.Add(menu.field_1A[index]);
                index += 1;
            }
        }

        /// <summary>
        /// Index 0 is the map selection; the four delegates switch to types 0 to 3.
        /// </summary>
        internal static object[] dword_5160C = new object[] { 0, new MenuDelegate(SelectMapType0), new MenuDelegate(SelectMapType1), new MenuDelegate(SelectMapType2), new MenuDelegate(SelectMapType3) };
        /// <summary>
        /// Index 0 is the map type, starting at 3; indices 2 to 5 hold the saved selection for each
        /// type.
        /// </summary>
        internal static object[] dword_51620 = new object[] { 3, new MenuDelegate(RefreshMapType), 0, 0, 0, 0 };

        void ShowMapPanel()
        {
            object[] args = new object[11];
            for (int i = 0; i < dword_5160C.Length; i++)
                args[i] = dword_5160C[i];
            for (int i = 0; i < dword_51620.Length; i++)
                args[i + dword_5160C.Length] = dword_51620[i];
            if (w_ShowBoxPanel_old(384, 16, 0, 70, args) == 0)
            {
                // Only a changed selection or type commits; a change to the saved per-type
                // selections alone is dropped.
                if ((int)dword_5160C[0] != (int)args[0] || (int)args[dword_5160C.Length] != (int)dword_51620[0])
                {
                    for (int i = 0; i < dword_5160C.Length; i++)
                        dword_5160C[i] = args[i];
                    for (int i = 0; i < dword_51620.Length; i++)
                        dword_51620[i] = args[i + dword_5160C.Length];
                    word_593CE = true;
                    MainMenuProc.byte_593DB = 5;
                    V_COUNTERS.V_CUSTOM_MAP_TYPE = (short)(int)args[dword_5160C.Length];
                    V_COUNTERS.V_CUSTOM_MAP_ID = (short)(int)args[0];
                }
            }
        }

        static void SelectMapType2(s_MenuResource menu)
        {
            SelectMapType(menu, 2);
        }
        static void SelectMapType3(s_MenuResource menu)
        {
            SelectMapType(menu, 3);
        }
        static void RefreshMapType(s_MenuResource menu)
        {
            SelectMapType(menu, (int)menu.field_6[5]);
        }
    }
}
