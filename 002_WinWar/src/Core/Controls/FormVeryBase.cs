/*
 * Opens and closes a modal in-game dialog over the 320x200 screen, optionally greying the picture
 * beneath it. w_ShowBoxButtons keeps a nesting count in V_FORM_Z_INDEX, so only the outermost open
 * and close do any work. Opening leaves the per-player input modes, may grey the screen, gives
 * video layer 23 a full-screen image, and saves and switches off layers 13 to 22. Closing frees
 * that image, restores those layers and the palettes, and redraws. The panel helpers wrap each
 * w_ShowBoxPanel_old call in one open and one close, so the count stays balanced.
 */
using WinWar.Controls;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.Game.ScreenModes;
using WinWar.Network;

namespace WinWar.Core.Controls
{
    public class FormVeryBase : FormBase
    {
        static WarImage V_INTERFACE_IMG = new WarImage();
        /// <summary>
        /// Nesting depth of open dialogs, shared by all instances; 0 means none is open.
        /// w_ResetGameMenu forces it to 0 without restoring any layers.
        /// </summary>
        public static int V_FORM_Z_INDEX = 0;
        static short[] V_LAYER_STATES_BACKUP = new short[10];

        public FormVeryBase(NetworkSession session)
             : base(session)
        {
        }

        public void w_ShowBoxButtons(bool visibility, bool grayScreen)
        {
            if (!GameProc.V_IS_INSIDE_GAME_CYCLE)
                return;

            NetProc.V_IS_DIALOG_PRESENT = true;

            if (visibility)
            {
                V_FORM_Z_INDEX++;
                // Only the 0 to 1 transition sets the screen up, and nested opens just count. An
                // unmatched close beforehand leaves the count at -1, so the next open skips setup.
                if (V_FORM_Z_INDEX != 1)
                    return;

                sub_19B80();

                if (grayScreen)
                    sub_1A4B8();

                V_INTERFACE_IMG.SizeX = 320;
                V_INTERFACE_IMG.SizeY = 200;
                V_INTERFACE_IMG.BodyPtr = MemoryProc.w_AllocMemoryBuf(64000);
                ParamsContainer.V_IMAGE_PTR = V_INTERFACE_IMG;

                VideoProc.w_DrawImageOverImage(0, VideoProc.V_SCREEN_PAGE, 0);

                VideoProc.V_VIDEOLAYERS[23].PosX = 0;
                VideoProc.V_VIDEOLAYERS[23].PosY = 0;
                VideoProc.V_VIDEOLAYERS[23].SizeX = 320;
                VideoProc.V_VIDEOLAYERS[23].SizeY = 200;
                VideoProc.V_VIDEOLAYERS[23].ImagePtr = V_INTERFACE_IMG;
                VideoProc.V_VIDEOLAYERS[23].ProcessProc = VideoProc.w_ImageOverImage;
                VideoProc.V_VIDEOLAYERS[23].Active_old = 1;

                // Layers 13 to 22 are saved first and then hidden, so the outermost close can
                // restore each one exactly.
                for (int i = 0; i < 10; i++)
                {
                    V_LAYER_STATES_BACKUP[i] = VideoProc.V_VIDEOLAYERS[i + 13].Active_old;
                    VideoProc.V_VIDEOLAYERS[i + 13].Active_old = 0;
                }
            }
            else
            {
                V_FORM_Z_INDEX--;
                if (V_FORM_Z_INDEX != 0)
                    return;

                GameProc.V_PREV_GAME_SPEED = -1;

                MemoryProc.w_FreeMemory(V_INTERFACE_IMG);
                V_INTERFACE_IMG.BodyPtr = null;

                VideoProc.V_VIDEOLAYERS[23].Active_old = 0;
                PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE2, 256);

                for (int i = 0; i < 10; i++)
                {
                    VideoProc.V_VIDEOLAYERS[i + 13].Active_old = V_LAYER_STATES_BACKUP[i];
                }

                // The grey V_PALETTE2 stays registered while the full area is passed to sub_33A30
                // and redrawn. V_PALETTE is registered only after that.
                VideoProc.sub_33A30(0, 0, 319, 199);
                VideoProc.w_ProcessScreenImages();
                PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);

                Core.InputHandler.sub_1A328(null);
            }
        }

        internal void w_ResetGameMenu()
        {
            V_FORM_Z_INDEX = 0;
        }

        internal void sub_19B80()
        {
            // Each leave call runs with the shared V_CURRENT_PLAYER set to 0 and then to 1. The
            // caller's value is saved and put back, so it is unchanged afterwards.
            int savedPlayer = NetProc.V_CURRENT_PLAYER;
            NetProc.V_CURRENT_PLAYER = 0;
            for (NetProc.V_CURRENT_PLAYER = 0; NetProc.V_CURRENT_PLAYER < 2; NetProc.V_CURRENT_PLAYER++)
            {
                BuildingMode.w_BuilidngModeLeave();
                TargetMode.w_LeaveTargetMode();
            }
            NetProc.V_CURRENT_PLAYER = savedPlayer;

            EventManager.w_Events_ClearListeners();
            MainProc.w_SetupMouseSizeLimit(0, 319, 199, 0);
            LeftBarProc.sub_29410();
        }

        /// <summary>
        /// Greys the screen in place: it builds the grey palette and a grey-level lookup, then
        /// rewrites every pixel as a palette index below 128 with the same grey level.
        /// </summary>
        private void sub_1A4B8()
        {
            byte[] buffer = new byte[64];
            sub_1A3C0(buffer);

            for (int i = 0; i < 64000; i++)
            {
                byte edx = VideoProc.V_SCREEN_PAGE.BodyPtr.Body[i];
                // All three components of a V_PALETTE2 entry hold the same grey level, so its
                // first byte is that level, and buffer maps the level to an index. For example, a
                // pixel whose colour greys to 20 becomes buffer[20].
                edx = PaletteProc.V_PALETTE2.Body[edx * 3];
                VideoProc.V_SCREEN_PAGE.BodyPtr.Body[i] = buffer[edx];
            }

            // Empties the draw area (Left and Top at the maximum, Right and Bottom at the
            // minimum), so the next extension takes the new rectangle exactly.
            VideoProc.V_DRAW_AREA.Left = 32767;
            VideoProc.V_DRAW_AREA.Top = 32767;
            VideoProc.V_DRAW_AREA.Right = -32768;
            VideoProc.V_DRAW_AREA.Bottom = -32768;
            VideoProc.V_DRAW_AREA.Width = 0;
            VideoProc.V_DRAW_AREA.Height = 0;

            VideoProc.sub_33A30(0, 0, 319, 199);
            VideoProc.w_AdjustDrawAreaHoriz();
            PaletteProc.w_RegisterPalette(128, PaletteProc.V_PALETTE, 128);
        }

        internal bool w_ShowReconnectPanel(string message, int resourceId, int videolayer)
        {
            w_ShowBoxButtons(true, true);
            int dialogResult = w_ShowBoxPanel_old(resourceId, videolayer, 17, 70, message);
            w_ShowBoxButtons(false, true);
            return dialogResult == 0;
        }

        protected bool w_ShowMessageBox(string text, int resourceId)
        {
            w_ShowBoxButtons(true, true);
            // The player race is added to resourceId, so each race gets its own resource.
            int dialogResult = w_ShowBoxPanel_old(resourceId + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, 10, 17, 70, text);
            w_ShowBoxButtons(false, true);

            return dialogResult == 0;
        }

        static void sub_1A3C0(byte[] table)
        {
            for (int i = 0; i < table.Length; i++)
                table[i] = 0xFF;

            for (int i = 0; i < 0x100; i++)
            {
                int j = i * 3;
                // The weights 77, 151 and 28 out of 256 (about 30, 59 and 11 percent) mix the
                // three components into one level. The mask keeps that level in 0 to 63 for the
                // 64-entry table.
                int c = PaletteProc.V_PALETTE[j] * 77 / 256;
                c += PaletteProc.V_PALETTE[j + 1] * 151 / 256;
                c += PaletteProc.V_PALETTE[j + 2] * 28 / 256;
                c &= 63;

                PaletteProc.V_PALETTE2[j + 2] = (byte)c;
                PaletteProc.V_PALETTE2[j + 1] = (byte)c;
                PaletteProc.V_PALETTE2[j + 0] = (byte)c;

                // Only indices 0 to 127 enter the table, and a later index with the same level
                // overwrites an earlier one.
                if (i < 128)
                    table[c] = (byte)i;
            }

            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE2, 256);

            // Each gap takes its left neighbour's value, or else its right one's. Scanning left to
            // right fills a run of gaps from its left end in one pass, while spreading leftward
            // advances one entry per pass. Index 0 always writes an entry, so the loop ends.
            bool found = false;
            while (!found)
            {
                found = true;
                for (int i = 0; i < 64; i++)
                {
                    if (table[i] == 0xFF)
                    {
                        found = false;
                        if (i != 0 && table[i - 1] != 0xFF)
                            table[i] = table[i - 1];
                        else if (i != 63 && table[i + 1] != 0xFF)
                            table[i] = table[i + 1];
                    }
                }
            }
        }
    }
}
