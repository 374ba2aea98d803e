/*
 * Runs the main menu. w_DrawMainMenu registers the title and back images and the palette, fades
 * in, and runs w_MainMenu_Cycle, then fades out and frees everything. The cycle loads the
 * background, sounds and music, sets up the 320×15 layer 15, and picks a start page. It then keeps
 * calling Run on the page at index V_CUR_MAIN_MENU until that index is 0x10. The loop never
 * changes the index itself, so only the page code ends it.
 */
using System.Collections.Generic;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.New;

namespace WinWar.Controls
{
    public class MainMenuProc : BusinessUnit
    {
        internal static SaveFile V_MENU_SAVED_GAME;
        internal static int byte_593DB;
        public static int word_593D4;
        internal static string V_MAIN_MENU_DIALOG_TEXT;
        private List<MenuPageBase> V_MAIN_MENU_RPOC_ARRAY;

        public MainMenuProc(NetworkSession session, MenuDialogProvider menuDialogProvider)
            : base(session)
        {
            // A page's list position is its page number; positions 5 and 6 hold separate instances
            // of the same page type.
            V_MAIN_MENU_RPOC_ARRAY = new List<MenuPageBase>()
            {
                // 0
                new MainMenuControlMain(session),
		        
                // 1
                new MainMenuControlIntro(session),
		        
                // 2
                new MainMenuControlNetType(session),
		        
                // 3
                new MainMenuControlLoadGame(session),
		        
                // 4
                new MainMenuControlSelectRace(session),
		        
                // 5, 6
                new MainMenuControlCustomGame(session),
                new MainMenuControlCustomGame(session),
		        
                // 7
                new MainMenuControlSetArmy(session),
		        
                // 8
                new MainMenuControlSetRace(session),
		        
                // 9
                new MainMenuControlSetMap(session),
		        
                // 10
                new MainMenuControlModem(session),
		        
                // 11
                new MainMenuControlSetupModem(session),
		        
                // 12
                new MainMenuControlSelectNode(session),
		        
                // 13
                new MainMenuControlDirectLink(session),
		        
                // 14
                new MainMenuControlNetworkConnection(session),

                // 15
                new MainMenuControlDialog(session)
            };
            
            // With no provider, the list stays as built here.
            menuDialogProvider?.InitMainMenu(V_MAIN_MENU_RPOC_ARRAY, session);
        }

        internal void w_DrawMainMenu()
        {
            var image2 = new WarImage();
            var image = new WarImage();
            VideoProc.w_RegisterScreenImage(ref image, 18, 260, V_MENU_WARCRAFT_TITLE, VideoProc.w_ImageOverImage);
            VideoProc.w_RegisterScreenImage(ref image2, 19, 245, V_MAIN_MENU_BACK_RECT, VideoProc.w_ImageOverImage);
            ResourceProc.w_ReadResourceHeader(262, 0);
            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
            MouseProc.w_SetMouseCursor(MouseTypes.Arrow);
            MouseProc.w_ActivateMouse();
            // A nonzero word_55208 skips both the fade-in and the music load, and is reset to 0;
            // the fade-out always runs.
            if (word_55208 == 0)
            {
                PaletteProc.w_FadeIn(20);
            }
            V_MENU_SAVED_GAME = null;
            w_MainMenu_Cycle();
            PaletteProc.w_FadeOut(20);
            VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].Active = false;
            VideoProc.V_VIDEOLAYERS[18].Active_old = 0;
            VideoProc.V_VIDEOLAYERS[19].Active_old = 0;
            image.w_FreeImage();
            image2.w_FreeImage();
        }

        private void w_MainMenu_Cycle()
        {
            w_LoadMainMenuBackground();
            // The buffer holds 4800 bytes, which is 320 × 15 and matches layer 15's size and the
            // 0x140 × 15 image.
            V_SYS_CONTROL_IMG.BodyPtr = MemoryProc.w_AllocMemoryBuf(4800);

            VideoProc.V_VIDEOLAYERS[15].PosX = 0;
            VideoProc.V_VIDEOLAYERS[15].PosY = 1;
            VideoProc.V_VIDEOLAYERS[15].SizeX = 320;
            VideoProc.V_VIDEOLAYERS[15].SizeY = 15;
            VideoProc.V_VIDEOLAYERS[15].ImagePtr = V_SYS_CONTROL_IMG;
            VideoProc.V_VIDEOLAYERS[15].ProcessProc = VideoProc.w_ImageOverImageTrans;

            w_LoadMainMenuSounds();
            if (word_55208 != 0)
            {
                word_55208 = 0;
            }
            else
            {
                MusicProc.w_LoadMusicResource(0x10);
            }

            // A connected session starts on page 5 and takes its server role from the session;
            // otherwise the menu starts on page 0 as server.
            if (_session.V_SESSION_IS_CONNECTED)
            {
                NetProc.V_NET_IS_SERVER = NetProc.Session.V_SESSION_IS_SERVER;
                byte_593DB = 5;
                MenuPageBase.V_CUR_MAIN_MENU = 5;
            }
            else
            {
                NetProc.V_NET_IS_SERVER = true;
                MenuPageBase.V_CUR_MAIN_MENU = 0;
            }

            while (MenuPageBase.V_CUR_MAIN_MENU != 0x10)
            {
                V_MAIN_MENU_RPOC_ARRAY[MenuPageBase.V_CUR_MAIN_MENU].Run();
            }
            w_FreeMenuBackground();
            w_UnloadMainMenuSounds();
            MusicProc.w_UnloadMusic();
        }

        private static void w_LoadMainMenuBackground()
        {
            ResourceProc.w_ReadResourceHeader(0xf5, 0);

            // The image goes into FormBase.V_MENU_BACKGROUND, which w_FreeMenuBackground later
            // frees.
            ResourceProc.w_ExtractImage(ref FormBase.V_MENU_BACKGROUND, null);
        }

        private static void w_UnloadMainMenuSounds()
        {
            SoundProc.w_StopSound();
            SoundProc.w_LoadSoundResources(null);
            // With the flag cleared, FormBase's click sounds stop playing.
            FormBase.V_MAIN_MENU_SOUND_LOADED = false;
        }

        private static void w_LoadMainMenuSounds()
        {
            SoundProc.w_LoadSoundResources(V_MAIN_MENU_SOUND_RES);
            FormBase.V_MAIN_MENU_SOUND_LOADED = true;
        }

        private static void w_FreeMenuBackground()
        {
            // The pointer is nulled after freeing, so a second call does nothing.
            if (FormBase.V_MENU_BACKGROUND.BodyPtr != null)
            {
                MemoryProc.w_FreeMemory(FormBase.V_MENU_BACKGROUND.BodyPtr);
                FormBase.V_MENU_BACKGROUND.BodyPtr = null;
            }
        }

        internal static int word_55208 = 0;

        //Rectangles
        private static s_ImageRectangle V_MENU_WARCRAFT_TITLE = new s_ImageRectangle(0, 0, 319, 69, 320, 70);
        /// <summary>
        /// Arguments are left, top, right, bottom, width and height: rows 70 to 199 are 130 pixels
        /// tall, directly below the 70-pixel title.
        /// </summary>
        private static s_ImageRectangle V_MAIN_MENU_BACK_RECT = new s_ImageRectangle(0, 70, 319, 199, 320, 130);

        //Resources
        private static int[] V_MAIN_MENU_SOUND_RES = new int[] { 487, 0 };
        internal static WarImage V_SYS_CONTROL_IMG = new WarImage(0x140, 15, null);
    }
}
