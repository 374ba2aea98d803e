/*
 * Base for the menu pages. Each page's Run picks the next page by writing the shared static
 * V_CUR_MAIN_MENU, and pages flag a committed change in word_593CE. The class also builds save
 * slot paths, fills slot names from save file headers and drives the load and save menus. Those
 * menus open a slot's file and hand it over as a SaveFile once its header reads or writes;
 * otherwise the file is closed and null is returned. w_ShowSystemControlMsg draws the control line
 * used by the setup pages.
 */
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
    public abstract class MenuPageBase : FormVeryBase
    {
        public static int V_CUR_MAIN_MENU = 0;
        protected bool word_593CE = false;
        public abstract void Run();
        public MenuPageBase(NetworkSession session) : base(session) { }
        protected void w_SetNewGameState(e_GameStates state)
        {
            // In demo mode the state is never changed.
            if (V_GAME_MAIN_STATE != e_GameStates.e_GameStates_DemoMode)
                V_GAME_MAIN_STATE = state;
        }
        public string sub_14740(int slot)
        {
            string extension = ".sav";
            if (_session.V_SESSION_IS_CONNECTED || MainMenuProc.word_593D4 == 2)
            {
                extension = ".net";
            }
            // Slot 0 gives save1.net when connected and save1.sav when offline with word_593D4 not
            // 2, both under V_CUR_DIRECTORY.
            string fileName = "save" + (slot + 1) + extension;
            return Path.Combine(ParamsContainer.V_CUR_DIRECTORY, fileName);
        }
        public void sub_147A8(s_MenuResource menu)
        {
            for (int slot = 0; slot < 7; slot += 1)
            {
                Stream file = FileProc.w_FileOpen(sub_14740(slot), "rb");
                if (file != null)
                {
                    BinaryReader reader = new BinaryReader(file);
                    // Files of 44 bytes or less are skipped and their byte_592E8 entry is left as
                    // it was; a missing file clears the entry.
                    if (file.Length > 44)
                    {
                        byte[] buff = new byte[32];
                        reader.Read(buff, 0, buff.Length);
                        // The name is the first 32 bytes cut at the first zero byte. It is stored
                        // even if the tag below doesn't match, but the menu text is set only on a
                        // match.
                        FormBase.byte_592E8[slot] = System.Text.Encoding.ASCII.GetString(buff).Split('\0')[0];
                        reader.BaseStream.Position += 8;
                        uint tag = reader.ReadUInt32();
                        if (tag == 829579607u)
                        {
                            if (FormBase.V_IS_LOAD_MODE)
                            {
                                // Load mode numbers the entry, so slot 2 named Keep shows "3.
                                // Keep".
                                string text = (slot + 1) + ". " + FormBase.byte_592E8[slot];
                                menu.field_16[slot].Text = text;
                            }
                            else
                            {
                                menu.field_16[slot].Text = FormBase.byte_592E8[slot];
                            }
                        }
                    }
                    reader.Close();
                }
                else
                {
                    FormBase.byte_592E8[slot] = string.Empty;
                }
            }
        }
        protected SaveFile sub_1498C(int videolayer, ref bool cancelled, int resourceId)
        {
            MenuDelegate readSlots = new MenuDelegate(sub_147A8);
            FormBase.V_IS_LOAD_MODE = true;
            int slot = w_ShowBoxPanel_veryold(resourceId, 23, videolayer, 52, new object[] { readSlots });
            // Slots run from 0 to 6, so a result of 7 or above means the menu closed without a
            // pick.
            if (slot >= 7)
            {
                cancelled = true;
                return null;
            }
            else
            {
                cancelled = false;
            }
            // A connected client reports no cancel but gets no file.
            if (_session.V_SESSION_IS_CONNECTED && !NetProc.V_NET_IS_SERVER)
                return null;
            if (string.IsNullOrEmpty(FormBase.byte_592E8[slot]))
                return null;
            Stream file = FileProc.w_FileOpen(sub_14740(slot), "rb");
            if (file == null)
                return null;
            if (file.Length > 44)
            {
                // On success the stream stays open and is handed to the returned SaveFile.
                SaveFile saveFile = new SaveFile(file);
                if (saveFile.ReadHeader())
                    return saveFile;
            }
            file.Close();
            return null;
        }
        protected void w_ShowSystemControlMsg()
        {
            if (_session.V_SESSION_IS_CONNECTED && MainMenuProc.V_SYS_CONTROL_IMG.BodyPtr != null)
            {
                ParamsContainer.V_IMAGE_PTR = MainMenuProc.V_SYS_CONTROL_IMG;
                VideoProc.w_ClearImage(0);
                string text = string.Empty;
                if (NetProc.V_NET_IS_SERVER)
                {
                    text = "Your";
                }
                else
                {
                    text = "Enemy";
                }
                text += " system has control";
                if (!NetProc.V_NET_IS_SERVER)
                    text += " (Ctrl-Esc to disconnect)";
                V_CUR_FONT_PTR = V_FONT;
                w_SetTextColor(243);
                // Text is centred on a 320-pixel line: a width of 200 prints at x 60.
                int width = w_GetTextCenterOffset(V_CUR_FONT_PTR, text);
                w_PrintString((320 - width) / 2, 0, text);
                VideoProc.V_VIDEOLAYERS[15].Active = true;
            }
            else
            {
                // When offline or without the control image, layer 14 is switched off instead.
                VideoProc.V_VIDEOLAYERS[14].Active_old = 0;
            }
        }
        void ReadSaveNames(s_MenuResource menu)
        {
            for (int i = 0; i < 7; i++)
            {
                // Copies the seven edited slot texts back so the save can take the chosen slot's
                // name.
                FormBase.byte_592E8[i] = menu.field_16[i].Text;
            }
        }
        /// <summary>
        /// Result 7 or above sets cancelled to 1; the client never writes and gets null.
        /// </summary>
        protected SaveFile w_ShowSaveGameMenu(int videolayer, int resourceId, ref int cancelled)
        {
            uint eax = 0;
            string edi = "1raW";
            uint esi = 0;
            MenuDelegate readSlots = new MenuDelegate(sub_147A8);
            MenuDelegate readNames = ReadSaveNames;
            cancelled = 0;
            FormBase.V_IS_LOAD_MODE = false;
            int slot = w_ShowBoxPanel_old(resourceId, videolayer, 53, 23, new object[] { readSlots, readNames, eax, edi, esi });
            if (_session.V_SESSION_IS_CONNECTED && !NetProc.V_NET_IS_SERVER)
            {
                if (slot >= 7)
                {
                    cancelled = 1;
                }
                return null;
            }
            if (slot >= 7)
            {
                cancelled = 1;
                return null;
            }
            // An empty name is saved as NO NAME.
            if (string.IsNullOrEmpty(FormBase.byte_592E8[slot]))
            {
                FormBase.byte_592E8[slot] = "NO NAME";
            }
            string name = FormBase.byte_592E8[slot];
            Stream file = FileProc.w_FileOpen(sub_14740(slot), "wb+");
            if (file == null)
                return null;
            SaveFile saveFile = new SaveFile(file);
            if (saveFile.WriteHeader(name))
                return saveFile;
            file.Close();
            return null;
        }
    }
}
