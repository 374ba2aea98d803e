/*
 * Sets up the game's core runtime. The constructor picks a settings provider and builds a classic
 * video setup. w_Init then starts the subsystems in a fixed order: configuration, event and mouse
 * defaults, data file, palette, cursor and fonts, screen, preferences and sound. Last, it copies
 * the cursor into the second cursor and into video layer 0. Most state lives in static fields here
 * and on the other Proc classes, so the results of w_Init are shared program-wide.
 */
using WinWar.Core.Api.Classic.Video;
using WinWar.Core.Api.Interfaces.Video;
using WinWar.Core.Common;
using WinWar.Core.Core.Sound;
using WinWar.Core.New;
using WinWar.Core.Platforms;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWar.New;
using WinWar.Network;
using WinWar.WIP.Empty;

namespace WinWar.Core
{
    public class MainProc : BusinessUnit
    {
        /// <summary>
        /// Starts empty and is set to empty again by w_GetCurDirectory during w_Init.
        /// </summary>
        internal static string byte_59870 = string.Empty;

        public static e_GameStates V_GAME_MAIN_STATE;
        internal static string V_ARGV_FILENAME;
        internal static SaveFile V_MAIN_SAVED_GAME;
        internal static int V_WARCRAFT_VERSION = 24; // byte [0-256)
        internal static int V_WARCRAFT_DEMO_VERSION = 25; // byte [0-256)
        internal static s_Preferences V_PREFERENCES = new s_Preferences(3, -1, -1, 3, 3);
        internal static int word_516B2;
        internal static bool word_516B0 = false;
        internal static s_Config V_CONFIG = new s_Config();
        /// <summary>
        /// Starts at zero, so w_Init attempts the config read.
        /// </summary>
        private int word_52550;
        internal static string V_DATA_FILE_ERROR_STR;
        internal static ActionProc _actionProc;
        internal static DisplayBase Display;
        internal static INewSettingsProvider NewSettings;

        public static NewSettingsProvider NewSettings2;

        protected MenuDialogProvider _menuDialogProvider;
        protected IVideoSystemSetup _videoSystem;

        /// <summary>
        /// The base class gets a NetworkSession built on the same event manager that the video
        /// setup receives.
        /// </summary>
        public MainProc(NewSettingsProvider newSettings2, EventProc eventManager) : base(new NetworkSession(eventManager))
        {
            // The Windows and DOS code pages that the settings and language files may name.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // NewSettings2 is static, so each construction replaces the provider for every user;
            // null falls back to a new default provider.
            if (newSettings2 == null)
                NewSettings2 = new NewSettingsProvider();
            else
                NewSettings2 = newSettings2;

            _videoSystem = new ClassicVideoSystemSetup(eventManager);
        }

        protected void w_Init()
        {
            var memAmount = w_GetSystemMemoryAmount();
            // w_GetSystemMemoryAmount returns 0x3d0900, which is above 1344, so this branch is not
            // taken.
            if (memAmount < 1344)
                memAmount -= 1344;

            // The fill runs only when the read reports zero; any other result leaves V_CONFIG as
            // the read left it.
            if (word_52550 == 0 && w_ReadConfig(Strings.aConfig_war, 0) == 0)
                SystemProc.memset_(V_CONFIG, 32, 255); // initialize to non-zero

            sub_34260();
            MainFormProc.sub_33764();
            EmptyImpl.sub_12C48();

            // The exit-code callback is registered before the data file is opened, and the
            // preferences saver is added later, once the preferences exist.
            RestoreProc.w_SetupRestore(sub_1D854);

            w_GetCurDirectory();
            sub_1D740(); // 12130 12160 init random gen

            ResourceProc.w_OpenDataFile();
            ResourceProc.w_ReadResourceHeader(262, 0);

            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            TextProc.V_FONT = LocalizationProvider.SelectedLocal.GetFont(215);

            // The cursor extraction below reads from the resource selected by this header.
            ResourceProc.w_ReadResourceHeader(265, 0);

            // copy cur cur
            VideoProc.V_CURSOR_CUR = ResourceProc.w_ExtractCursor();

            // set font cur
            TextProc.V_FONT_PTR = TextProc.V_FONT;
			// Must run before the screen is initialised on the next line.
			MainFormProc.sub_34380(240); //save old mode
            _videoSystem.GetMainVideoSystem().w_InitScreen2();
            Empty.sub_1D518();
            V_PREFERENCES.w_OpenPrefs();
            RestoreProc.w_SetupRestore(V_PREFERENCES.w_SavePrefs);

            var sound = V_CONFIG.MusicType; // the same code
            sound = V_CONFIG.MusicType;
            CommonSoundProc.w_InitSound();
            // The second cursor takes the current cursor's offsets and sizes, and shares its image
            // body.
            VideoProc.V_CURSOR_2.PosX = VideoProc.V_CURSOR_CUR.PosX;
            VideoProc.V_CURSOR_2.PosY = VideoProc.V_CURSOR_CUR.PosY;
            VideoProc.V_CURSOR_2.BodyPtr.SizeX = VideoProc.V_CURSOR_CUR.BodyPtr.SizeX;
            VideoProc.V_CURSOR_2.BodyPtr.SizeY = VideoProc.V_CURSOR_CUR.BodyPtr.SizeY;
            VideoProc.V_CURSOR_2.BodyPtr.BodyPtr = VideoProc.V_CURSOR_CUR.BodyPtr.BodyPtr; // copy over all

            VideoProc.V_VIDEOLAYERS[0].Active_old = 0;
            // Layer 0 uses the negated cursor offsets, so a cursor PosX of 7 gives a layer PosX of
            // -7. The layer is drawn with transparent image-over-image compositing.
            VideoProc.V_VIDEOLAYERS[0].PosX = (short) -VideoProc.V_CURSOR_CUR.PosX;
            VideoProc.V_VIDEOLAYERS[0].PosY = (short) -VideoProc.V_CURSOR_CUR.PosY;
            VideoProc.V_VIDEOLAYERS[0].SizeX = VideoProc.V_CURSOR_CUR.BodyPtr.SizeX;
            VideoProc.V_VIDEOLAYERS[0].SizeY = VideoProc.V_CURSOR_CUR.BodyPtr.SizeY;
            VideoProc.V_VIDEOLAYERS[0].ImagePtr = VideoProc.V_CURSOR_CUR.BodyPtr;
            VideoProc.V_VIDEOLAYERS[0].ProcessProc =
                VideoProc.w_ImageOverImageTrans;

            VideoProc.w_ClearScreenImage(2);


            // Registers all 256 entries of the palette extracted earlier as palette slot 0.
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);

            MainFormProc.sub_337D0(); // updates mouseExit var
            VideoProc.w_ProcessScreenImages(); // format, size of regions
            TextProc.V_FONT_2 = LocalizationProvider.SelectedLocal.GetFont(216);
            
            MouseProc.w_InitMouseCursors();
            TextProc.w_SetTextColors(246, 243);
        }

        /// <summary>
        /// Serves as the restore callback passed in w_Init; its body is empty, so the call has no
        /// effect.
        /// </summary>
        private static void sub_1D854(int exitCode)
        {
        }

        // random seed init
        private static void sub_1D740()
        {
        }

        private static void sub_1D600()
        {
        }

        private static void sub_1D61C()
        {
        }

        // 0x37946
        // ebx, 1 start index
        // ecx, 32 count
        // byte back
        private int w_ReadConfig(string name, int edx)
        {
            // Passes 1 - edx as the last argument, so the call from w_Init passes 1. Both branches
            // below return the read result unchanged.
            int error = FileProc.w_FileReadAll(name, 32, 32, V_CONFIG, 1 - edx);
            if (error == 0)
            {
                return 0;
            }

            return error;
        }

        private static void sub_34260()
        {
            // Gives the event list 32 entries.
            sub_316A0(32);
        }

        private static void sub_316A0(int eventArraySize)
        {
            // events doubled - two of the same struct next to each other
            MouseProc.stru_5A88C.SenderId = 1;
            MouseProc.stru_5A88C.field_2 = 3;
            EventProc.V_TIMER_EVENT.SenderId = 0x400;
            EventProc.V_TIMER_EVENT.field_2 = 8;
            MouseProc.V_MOUSE_POSX = 160; // mouse position for windows = ()/2
            MouseProc.V_MOUSE_POSY = 100;
            EventProc.V_EVENTS_MASK = 0; // all types
            EventProc.V_EVENT_LIST_LENGTH = eventArraySize; // entries in the ev list
        }

        internal static void w_SetupMouseSizeLimit(int minX, int maxX, int maxY, int minY)
        {
            // Mouse interrupt function 7 is issued for the x axis and 8 for the y axis, with the
            // function number in both argument slots; the four limit parameters are not passed on.
            int value = 0x0007; // x axis
            SystemProc.int386_(Interrupts.Mouse, value, value);
            value = 0x0008; // y axis
            SystemProc.int386_(Interrupts.Mouse, value, value);
        }

        internal static int w_GetSystemMemoryAmount()
        {
            // A fixed value, independent of the machine.
            return 0x3d0900;
        }

        private static void w_GetCurDirectory()
        {
            byte_59870 = string.Empty;
        }
    }
}
