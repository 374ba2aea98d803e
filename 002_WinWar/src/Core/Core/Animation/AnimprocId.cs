/*
 * Names the operations of an animation script: opening and closing movie files, playing flic
 * frames, sound, palette fades and scrolling titles. Values are implicit and sequential from zero.
 */
using WinWar.Core.Core.Mouse;

namespace WinWar.Core.Core.Animation
{
    public enum AnimprocId
    {
        Ani_SelectMovieFile,

        Ani_CloseMovieFile,

        Ani_Stop,

        Ani_ShowOframe1,

        Ani_ClearScreen,

        Ani_PlayFlicFrames,

        Ani_PlayFullFlic,

        Ani_PlaySound,

        Ani_PlayFlicTillSound,

        /// <summary>
        /// Each U member is named by its own numeric value (U9 is 9, U24 is 24), so inserting or
        /// reordering a member shifts every later id and breaks that match.
        /// </summary>
        U9,

        U10,

        U11,

        Ani_MoveTitlesUp,

        Ani_StepBack,

        Ani_OpenMovieFile,

        U15,

        U16,

        Ani_WaitStopSound,

        Ani_BlockBalette,

        Ani_MakeDark,

        Ani_FadeIn,

        Ani_FadeOut,

        Ani_LoadPalette,

        Ani_SetupTitlesFont,

        U24,

        U25,

        U26,

        Ani_StopSound,
    }
}
