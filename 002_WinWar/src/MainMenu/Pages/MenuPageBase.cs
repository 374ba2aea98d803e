using System.IO;
using WinWar.Controls;
using WinWar.Core;
using WinWar.Core.Controls;
using WinWar.Core.VideoSystem;
using WinWar.Network;
using static WinWar.Core.MainProc;
using static WinWar.Core.RestoreProc;
using static WinWar.Core.TextProc;

namespace WinWar.MainMenu.Pages
{
    /// <summary>
    /// Base for main menu pages: page switching, control hand-off message, and save slot files.
    /// </summary>
    public abstract class MenuPageBase : FormVeryBase
    {
        /// <summary>
        /// The index of the next menu page, shared by all pages.
        /// </summary>
        public static int V_CUR_MAIN_MENU = 0;
        protected bool word_593CE = false;
        public abstract void Run();
        public MenuPageBase(NetworkSession session) : base(session) { }
        protected void w_SetNewGameState(e_GameStates state)
        {
            // Demo mode is never replaced by this call.
            if (V_GAME_MAIN_STATE != e_GameStates.e_GameStates_DemoMode)
                V_GAME_MAIN_STATE = state;
        }
        /// <summary>
        /// Slot index 0..6 maps to save1..save7; linked games use ".net" so they stay apart from
        /// single-player saves.
        /// </summary>
        public string sub_14740(int edx)
        {
            string es = ".sav";
            if (_session.V_SESSION_IS_CONNECTED || MainMenuProc.word_593D4 == 2)
            {
                es = ".net";
            }
            string fn = "save" + (edx + 1) + es;
            return Path.Combine(ParamsContainer.V_CUR_DIRECTORY, fn);
        }
        public void sub_147A8(s_MenuResource menu)
        {
            for (int esi = 0; esi < 7; esi += 1)
            {
                Stream hFileName = FileProc.w_FileOpen(sub_14740(esi), "rb");
                if (hFileName != null)
                {
                    BinaryReader sp = new BinaryReader(hFileName);
                    // Files of 44 bytes or less are treated as empty slots and their names are
                    // left as they were.
                    if (hFileName.Length > 44)
                    {
                        byte[] buff = new byte[32];
                        sp.Read(buff, 0, buff.Length);
                        FormBase.byte_592E8[esi] = System.Text.Encoding.ASCII.GetString(buff).Split('\0')[0];
                        // Skip 8 bytes after the 32-byte name to reach the tag, which must match
                        // for the name to show.
                        sp.BaseStream.Position += 8;
                        uint eax = sp.ReadUInt32();
                        if (eax == 829579607u)
                        {
                            if (FormBase.V_IS_LOAD_MODE)
                            {
                                string edi = (esi + 1) + ". " + FormBase.byte_592E8[esi];
                                menu.field_16[esi].Text = edi;
                            }
                            else
                            {
                                menu.field_16[esi].Text = FormBase.byte_592E8[esi];
                            }
                        }
                    }
                    sp.Close();
                }
                else
                {
                    FormBase.byte_592E8[esi] = string.Empty;
                }
            }
        }
        protected SaveFile sub_1498C(int eax, ref bool edi, int edx)
        {
            MenuDelegate esi = new MenuDelegate(sub_147A8);
            FormBase.V_IS_LOAD_MODE = true;
            int ebx = w_ShowBoxPanel_veryold(edx, 23, eax, 52, new object[] { esi });
            // Results of 7 or more mean cancel.
            if (ebx >= 7)
            {
                edi = true;
                return null;
            }
            else
            {
                edi = false;
            }
            // The client never opens the file; only the controlling side loads.
            if (_session.V_SESSION_IS_CONNECTED && !NetProc.V_NET_IS_SERVER)
                return null;
            if (string.IsNullOrEmpty(FormBase.byte_592E8[ebx]))
                return null;
            Stream hFileName = FileProc.w_FileOpen(sub_14740(ebx), "rb");
            if (hFileName == null)
                return null;
            if (hFileName.Length > 44)
            {
                SaveFile si = new SaveFile(hFileName);
                if (si.ReadHeader())
                    return si;
            }
            hFileName.Close();
            return null;
        }
        protected void w_ShowSystemControlMsg()
        {
            if (_session.V_SESSION_IS_CONNECTED && MainMenuProc.V_SYS_CONTROL_IMG.BodyPtr != null)
            {
                ParamsContainer.V_IMAGE_PTR = MainMenuProc.V_SYS_CONTROL_IMG;
                VideoProc.w_ClearImage(0);
                string eax = string.Empty;
                if (NetProc.V_NET_IS_SERVER)
                {
                    eax = "Your";
                }
                else
                {
                    eax = "Enemy";
                }
                eax += " system has control";
                if (!NetProc.V_NET_IS_SERVER)
                    eax += " (Ctrl-Esc to disconnect)";
                V_CUR_FONT_PTR = V_FONT;
                w_SetTextColor(243);
                int ebx = w_GetTextCenterOffset(V_CUR_FONT_PTR, eax);
                // Centered on a 320-pixel line.
                w_PrintString((320 - ebx) / 2, 0, eax);
                VideoProc.V_VIDEOLAYERS[15].Active = true;
            }
            else
            {
                VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
            }
        }
        void ReadSaveNames(s_MenuResource menu)
        {
            for (int i = 0; i < 7; i++)
            {
                FormBase.byte_592E8[i] = menu.field_16[i].Text;
            }
        }
        /// <summary>
        /// Result 7 or above sets ebp to 1; the client never writes and gets null.
        /// </summary>
        protected SaveFile w_ShowSaveGameMenu(int videolayer, int edx, ref int ebp)
        {
            uint eax = 0;
            string edi = "1raW";
            uint esi = 0;
            MenuDelegate ebx = new MenuDelegate(sub_147A8);
            MenuDelegate ecx = ReadSaveNames;
            ebp = 0;
            FormBase.V_IS_LOAD_MODE = false;
            int esp1 = w_ShowBoxPanel_old(edx, videolayer, 53, 23, new object[] { ebx, ecx, eax, edi, esi });
            if (_session.V_SESSION_IS_CONNECTED && !NetProc.V_NET_IS_SERVER)
            {
                if (esp1 >= 7)
                {
                    ebp = 1;
                }
                return null;
            }
            if (esp1 >= 7)
            {
                ebp = 1;
                return null;
            }
            if (string.IsNullOrEmpty(FormBase.byte_592E8[esp1]))
            {
                // An empty name is replaced so the slot reads as used next time.
                FormBase.byte_592E8[esp1] = "NO NAME";
            }
            string edi2 = FormBase.byte_592E8[esp1];
            // "wb+" overwrites the slot's file.
            Stream eax2 = FileProc.w_FileOpen(sub_14740(esp1), "wb+");
            if (eax2 == null)
                return null;
            SaveFile esp2 = new SaveFile(eax2);
            if (esp2.WriteHeader(edi2))
                return esp2;
            eax2.Close();
            return null;
        }
    }
}
