using WinWar.Core;
using WinWar.Core.VideoSystem;

namespace WinWar.Game
{
    /// <summary>
    /// The frame around the map (layer 21, image 224 plus the player's race, clear over the map)
    /// with the bottom bar that shows the messages.
    /// </summary>
    internal class MapFrameProc
    {
        private static WarImage V_FRAME_IMG = new WarImage();

        internal static string V_MAIN_MAP_MSG;
        internal static string V_OBJECT_MSG;

        /// <summary>
        /// Ticks the current map message still shows.
        /// </summary>
        internal static int word_5951C;

        internal static void w_PrepareScreenBorders()
        {
            V_MAIN_MAP_MSG = string.Empty;
            V_OBJECT_MSG = string.Empty;
            word_5951C = 0;
            VideoProc.w_RegisterScreenImage(ref V_FRAME_IMG, 21, 224 + LevelProc.V_LEVEL_DATA.V_PLAYER_RACE, Core.Core.GraphicStats.V_FULL_SCREEN_RECT, VideoProc.w_ImageOverImageTrans);
        }

        /// <summary>
        /// Writes text on the bottom bar, in the highlight colour when mode is not 0; with no text,
        /// what the selected object is doing (V_OBJECT_MSG, from the left bar).
        /// </summary>
        internal static void w_DrawBottomBar(string text, int mode)
        {
            WarImage image = ParamsContainer.V_IMAGE_PTR;
            ParamsContainer.V_IMAGE_PTR = V_FRAME_IMG;
            GraphProc.V_DRAW_COLOR = 12;
            GraphProc.w_DrawRectFill(72, 188, 240, 12);
            TextProc.w_SetTextColor(mode != 0 ? 246 : 243);
            TextProc.w_PrintString(74, 190, (string.IsNullOrEmpty(text) ? V_OBJECT_MSG : text) ?? string.Empty);
            ParamsContainer.V_IMAGE_PTR = image;
            VideoProc.sub_33A30(72, 188, 311, 199);
        }

        /// <summary>
        /// Shows text on the bottom bar for time timer ticks.
        /// </summary>
        internal static void w_PrepareMessage(string text, int time)
        {
            V_MAIN_MAP_MSG = text;
            word_5951C = time;
            w_DrawBottomBar(text, 0);
        }
    }
}
