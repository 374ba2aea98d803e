namespace WinWar.Core
{
    /// <summary>
    /// The main state that ApplicationBase switches on between screens.
    /// </summary>
    public enum e_GameStates
    {
        e_GameStates_ShowLogo,

        e_GameStates_ShowIntro,

        e_GameStates_MainMenu,

        e_GameStates_StartLevel,

        e_GameStates_PlayMap,

        e_GameStates_RestartLevel,

        e_GameStates_WinMission,

        e_GameStates_FailMission,

        e_GameStates_OuttroMovie,

        e_GameStates_DemoMode,

        e_GameStates_ExitGame
    }
}
