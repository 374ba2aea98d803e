/*
 * Shows the score screen: scores are finished, the lines are printed centred on a full-screen
 * image in layer 13, a palette is loaded and faded in, and then input listeners are set to one
 * handler that raises V_IS_OUTTRO_DONE. The loop runs events and drawing until that flag is set,
 * then fades out, turns the layer off and frees the image.
 */
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Core;
using WinWar.Core.VideoSystem;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// The score screen after a level: won or lost, the player's score and rank, and what each
    /// side destroyed. A click or a key ends it, or, in a network game, the other side's end.
    /// </summary>
    internal class LevelOuttro : BusinessUnit
    {
        private NetProc _netProc;
        /// <summary>
        /// Static so the static event handler can set it; it is reset before each loop.
        /// </summary>
        private static bool V_IS_OUTTRO_DONE;

        internal LevelOuttro(NetworkSession session, NetProc netProc) : base(session)
        {
            _netProc = netProc;
        }

        internal void w_LevelOuttro_Show()
        {
            ScoreProc.w_Scores_FinishLevel();
            WarImage screen = new WarImage();
            VideoProc.w_RegisterScreenImage(ref screen, 13, -1, GraphicStats.V_FULL_SCREEN_RECT, VideoProc.w_ImageOverImage);
            ParamsContainer.V_IMAGE_PTR = screen;
            TextProc.w_SetTextColor(243);
            bool won = MainProc.V_GAME_MAIN_STATE == e_GameStates.e_GameStates_WinMission;
            s_Counters counters = LevelProc.V_COUNTERS;
            string[] lines =
            {
                won ? "Victory!" : "Defeat!",
                "Score: " + counters.V_PLAYER_SCORES[0],
                "Rank: " + ScoreProc.w_GetRankName(),
                "Units killed: " + counters.V_UNITS_KILLED[0] + " / " + counters.V_UNITS_KILLED[1],
                "Buildings destroyed: " + counters.V_STRUCTS_DESTROYED[0] + " / " + counters.V_STRUCTS_DESTROYED[1]
            };
            for (int i = 0; i < lines.Length; i++)
            {
                // With a centre offset of 100 a line starts at x 110; lines sit 20 pixels apart
                // from y 50.
                TextProc.w_PrintString((320 - TextProc.w_GetTextCenterOffset(TextProc.V_CUR_FONT_PTR, lines[i])) / 2, 50 + i * 20, lines[i]);
            }
            ResourceProc.w_ReadResourceHeader(262, 0);
            ResourceProc.w_ExtractResource(PaletteProc.V_PALETTE, 0);
            PaletteProc.w_RegisterPalette(0, PaletteProc.V_PALETTE, 256);
            PaletteProc.w_FadeIn(20);
            // Clearing listeners and queue first means only input arriving after this point can
            // end the loop.
            EventManager.w_Events_ClearListeners();
            EventManager.w_Events_ClearQueue();
            EventManager.V_INPUT_LISTENERS[0] = sub_2FA24;
            EventManager.V_INPUT_LISTENERS[5] = sub_2FA24;
            EventManager.V_INPUT_LISTENERS[7] = sub_2FA24;
            // Without this reset a second showing would keep true from the last one and leave at
            // once.
            V_IS_OUTTRO_DONE = false;
            while (!V_IS_OUTTRO_DONE)
            {
                EventManager.w_ProcessEvents();
                VideoProc.w_ProcessScreenImages();
            }
            PaletteProc.w_FadeOut(20);
            VideoProc.V_VIDEOLAYERS[13].Active_old = 0;
            screen.w_FreeImage();
        }

        /// <summary>
        /// Ends the score screen.
        /// </summary>
        internal static void sub_2FA24()
        {
            V_IS_OUTTRO_DONE = true;
        }

        /// <summary>
        /// Adapts the event listener signature; the event itself is ignored.
        /// </summary>
        private static void sub_2FA24(Core.Core.Events.s_SysEvent evt)
        {
            sub_2FA24();
        }
    }
}
