/*
 * Keeps four fixed s_ImageRectangle values, named for the game map, left bar, minimap image and
 * full screen, as public static fields that any code can read or reassign.
 */
namespace WinWar.Core.Core
{
    public class GraphicStats
    {
        public static s_ImageRectangle V_GAME_MAP_RECT = new s_ImageRectangle(0x48, 12, 311, 187, 240, 176);
        public static s_ImageRectangle V_LEFT_BAR_RECT = new s_ImageRectangle(4, 72, 63, 199, 64, 200);
		public static s_ImageRectangle V_MINIMAP_IMG_RECT = new s_ImageRectangle(0x00, 0x00, 0x47, 0x47, 0x48, 0x48);
		public static s_ImageRectangle V_FULL_SCREEN_RECT = new s_ImageRectangle(0x00, 0x00, 0x13F, 0x00C7, 0x140, 0x00C8);
    }
}
