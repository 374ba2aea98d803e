/*
 * Runs the game on its own thread. Start gets the display, sound, music and settings providers
 * from the subclass, then builds the menu, network, level and game units that share the session,
 * and starts main_ last. main_ loops on V_GAME_MAIN_STATE until Exit sets _isExited. Each pass
 * runs one stage and picks the next: logo, intro, menu, level play, outtro, final movie or demo.
 * An unknown state calls Exit(0). Unhandled exceptions are written to a time-stamped log file.
 */
using System;
using System.IO;
using System.Threading;
using WinWar.Core.Api.Common.Enums;
using WinWar.Core.Core;
using WinWar.Core.Core.Animation;
using WinWar.Core.New;
using WinWar.Core.VideoSystem;
using WinWar.Controls;
using WinWar.Game;
using WinWar.Network;
using WinWar.New;
using WinWar.WIP.Game;

namespace WinWar.Core.Platforms
{
    public abstract class ApplicationBase : MainProc
    {
        private Thread _gameThread;
        private GameProc _gameUnit;
        private MainMenuProc _mainMenuUnit;
        private NetProc _netProc;
        private LevelOuttro _levelOuttro;
        private LevelProc _levelUnit;
        private EndMissionProc _endMissionPage;
        private GameMenu _gameMenu;
        /// <summary>
        /// Static so InputHandler's keyboard listener can reach it; it is null until Start runs.
        /// </summary>
        internal static LeftBarProc _leftBarProc;

        /// <summary>
        /// Checked once per pass of main_, so an exit takes effect after the current stage returns.
        /// </summary>
        private bool _isExited;
        
        public abstract DisplayBase GetDisplay();

        public abstract ISoundDriver GetSoundDriver();

        public abstract IMusicPlayer GetMusicPlayer();

        public abstract INewSettingsProvider GetNewSettingsProvider();

        /// <summary>
        /// The thread is only created here; Start launches it after the units exist.
        /// </summary>
        public ApplicationBase(EventProc eventManager, NewSettingsProvider newSettings2 = null) : base(newSettings2, eventManager)
        {
            _gameThread = new Thread(main_);

            _menuDialogProvider = new MenuDialogProvider();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        public ApplicationBase(NewSettingsProvider newSettings2 = null) : this(new EventProc(), newSettings2)
        {
            _gameThread = new Thread(main_);

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Takes effect only if called before Start, which hands _menuDialogProvider to the menus.
        /// </summary>
        public void SetMenuDialogProvider(MenuDialogProvider value)
        {
            _menuDialogProvider = value;
        }

        public virtual void Exit(int arg)
        {
            _isExited = true;
            RestoreProc.w_CallRestore(arg);
        }

        /// <summary>
        /// Providers are set before the units, and the music player before any playback. The thread
        /// starts last so main_ sees built units. Calling Start twice throws, because a Thread can
        /// be started only once.
        /// </summary>
        public virtual void Start()
        {
            NewSettings = GetNewSettingsProvider();
            Display = GetDisplay();

            WinWar.Core.Core.Sound.s_MusicStruct.mp = GetMusicPlayer();
            SoundProc.Init(GetSoundDriver());

            _mainMenuUnit = new MainMenuProc(_session, _menuDialogProvider);

            _gameMenu = new GameMenu(_session, _menuDialogProvider);

            _endMissionPage = new EndMissionProc(_session);

            _actionProc = new ActionProc(this._session, this._endMissionPage);
            _netProc = new NetProc(this._session, this._gameMenu, _actionProc, this._endMissionPage);

            _leftBarProc = new LeftBarProc();
            _gameUnit = new GameProc(_session, _netProc, this._endMissionPage, _actionProc, _leftBarProc);
            _levelOuttro = new LevelOuttro(_session, _netProc);
            _levelUnit = new LevelProc(_session, _endMissionPage, _gameMenu, _leftBarProc);

            _gameThread.Start();
        }

        private void main_()
        {
            // Always 0; written to word_516B2 before each level load.
            int initialValue = 0;
            MainProc.V_WARCRAFT_VERSION = 0x18;
            MainProc.V_DATA_FILE_ERROR_STR = Strings.aYouDoNotHaveTh;
            MainProc.V_MAIN_SAVED_GAME = null;
            WinWar.Controls.MainMenuProc.V_MENU_SAVED_GAME = null;
            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_ShowLogo;
            w_Init();
            EventManager.w_Events_ClearListeners();

            while (!_isExited)
            {
                // A replay runs only during map play and is stopped on every other stage.
                if (MainProc.V_GAME_MAIN_STATE != e_GameStates.e_GameStates_PlayMap)
                {
                    Replay.Stop();
                }

                MouseProc.w_SetMouseCursor(MouseTypes.Wait);

                VideoProc.V_VIDEOLAYERS[0].w_ExtendDrawAreaIfNeeded();

                VideoProc.w_ProcessScreenImages();

                switch (MainProc.V_GAME_MAIN_STATE)
                {
                    case e_GameStates.e_GameStates_PlayMap:
                        // Load source priority: a main saved game, then a menu save (opened and
                        // closed), then a new map. If the menu save fails to open, the loop
                        // re-enters PlayMap with no save.
                        SaveFile saveFile = null;
                        if (MainProc.V_MAIN_SAVED_GAME != null)
                        {
                            saveFile = MainProc.V_MAIN_SAVED_GAME;
                            MainProc.V_MAIN_SAVED_GAME = null;
                        }
                        else if (WinWar.Controls.MainMenuProc.V_MENU_SAVED_GAME != null)
                        {
                            saveFile = WinWar.Controls.MainMenuProc.V_MENU_SAVED_GAME.w_SaveFile_Open();
                            WinWar.Controls.MainMenuProc.V_MENU_SAVED_GAME.Close();
                            WinWar.Controls.MainMenuProc.V_MENU_SAVED_GAME = null;
                            if (saveFile == null)
                            {
                                break;
                            }
                        }
                        else if (WinWar.Core.LevelProc.V_COUNTERS.IsCustomMap == 0)
                        {
                            w_ShowLevelIntro();
                        }
                        else
                        {
                            NetProc.w_NetSendCommand14(13);
                            _netProc.w_ProcessNetwork();
                            if (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_PlayMap)
                            {
                                _netProc.w_ProcessNetwork();
                            }
                            if (MainProc.V_GAME_MAIN_STATE != e_GameStates.e_GameStates_PlayMap)
                            {
                                break;
                            }
                        }

                        // Reset before every level load, whatever the save source.
                        MainProc.word_516B0 = false;
                        MainProc.word_516B2 = initialValue;
                        _levelUnit.w_LoadLevelData(saveFile);
                        _gameUnit.w_PlayGame();
                        _gameUnit.w_GameUnit_Unload();
                        break;

                    case e_GameStates.e_GameStates_StartLevel:
                        // After sub_1E100 the next pass plays the map; RestartLevel goes straight
                        // to play.
                        LevelProc.sub_1E100();
                        MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
                        break;

                    case e_GameStates.e_GameStates_RestartLevel:
                        MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_PlayMap;
                        break;

                    case e_GameStates.e_GameStates_ShowIntro:
                        new AnimationSceneGameIntro(EventManager).w_ShowIntro();
                        MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                        break;

                    case e_GameStates.e_GameStates_MainMenu:
                        DemoProc.w_ResetDemoTimer();
                        DemoProc.V_IS_DEMO = false;
                        _mainMenuUnit.w_DrawMainMenu();
                        break;

                    case e_GameStates.e_GameStates_WinMission:
                    case e_GameStates.e_GameStates_FailMission:
                        _levelOuttro.w_LevelOuttro_Show();
                        // Networked games, or a mismatch with FormBase.word_5176A, return to the
                        // menu. A failure replays the level. A win loads NexLevelId, where -1 ends
                        // with the final movie for campaigns and the menu for custom maps.
                        if (NetProc.V_NET_IS_CONNECTED || NetProc.V_NET_IS_CONNECTED != FormBase.word_5176A)
                        {
                            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                        }
                        else if (MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_FailMission)
                        {
                            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
                        }
                        else
                        {
                            LevelProc.V_COUNTERS.V_CUR_LEVEL_ID = LevelProc.V_LEVEL_DATA.NexLevelId;
                            if (LevelProc.V_COUNTERS.V_CUR_LEVEL_ID != -1)
                            {
                                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_RestartLevel;
                            }
                            else if (LevelProc.V_COUNTERS.IsCustomMap == 0)
                            {
                                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_OuttroMovie;
                            }
                            else
                            {
                                MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                            }
                        }
                        break;

                    case e_GameStates.e_GameStates_OuttroMovie:
                        new AnimationSceneGameFinal(EventManager).w_ShowOuttro();
                        MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                        break;

                    case e_GameStates.e_GameStates_ShowLogo:
                        _videoSystem.GetMoviesProvider().ShowLogo();
                        // A nonzero first-run flag shows the intro before the menu.
                        if (MainProc.V_PREFERENCES.V_IS_RUN_FIRST_TIME != 0)
                        {
                            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_ShowIntro;
                        }
                        else
                        {
                            MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
                        }
                        break;

                    // The state is not changed here; the next stage depends on what w_StartDemo
                    // sets.
                    case e_GameStates.e_GameStates_DemoMode:
                        DemoProc.w_StartDemo();
                        break;

                    default:
                        Exit(0);
                        break;
                }
            }
        }

        internal void w_ShowLevelIntro()
        {
            Race race = Race.Humans;
            // Any nonzero player race picks orcs.
            if (LevelProc.V_LEVEL_DATA.V_PLAYER_RACE != 0)
            {
                race = Race.Orcs;
            }

            // Integer division pairs levels: ids 0x77 and 0x78 give 0, and 0x79 gives 1.
            int introIndex = (LevelProc.V_COUNTERS.V_CUR_LEVEL_ID - 0x77) / 2;
            _videoSystem.GetMoviesProvider().ShowLevelIntroMovie(race, introIndex);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A recording replay is stopped first, before the log is written.
            if (WinWar.New.Replay.State == ReplayState.Recording)
            {
                WinWar.New.Replay.Stop();
            }

            var exception = (Exception)e.ExceptionObject;
            var message = exception.Message + Environment.NewLine + exception.StackTrace;
            // The file name comes from the local time, e.g. yyyyMMddHHmmss.log.txt, so two crashes
            // in one second write to the same file.
            File.WriteAllText(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, DateTime.Now.ToString("yyyyMMddHHmmss") + ".log.txt"), message);
        }
    }
}
