/*
 * Holds the shared decrement and increment button images, two of each (types 246 to 249), loaded
 * from resources by the static constructor on first use of the class. ControlImages1 and
 * ControlImages2 index them as 1 for decrement and 2 for increment, with slot 0 null.
 */
using WinWar.Core;
using s_MenuImage = WinWar.MainMenu.s_MenuImage;
namespace WinWar.New
{
    public class ControlImages
    {
        public static s_MenuImage ButtonDec1;
        public static s_MenuImage ButtonDec2;
        public static s_MenuImage ButtonInc1;
        public static s_MenuImage ButtonInc2;
        public static s_MenuImage[] ControlImages1;
        public static s_MenuImage[] ControlImages2;

        static ControlImages()
        {
            ButtonDec1 = new s_MenuImage()
            {
                Type = 246,
                field_2 = 0
            }; 
            ButtonDec2 = new s_MenuImage()
            {
                Type = 247,
                field_2 = 0
            }; 
            ButtonInc1 = new s_MenuImage()
            {
                Type = 248,
                field_2 = 0
            };
            ButtonInc2 = new s_MenuImage()
            {
                Type = 249,
                field_2 = 0
            };
            ControlImages1 = new[] { null, ButtonDec1, ButtonInc1 };
            ControlImages2 = new[] { null, ButtonDec2, ButtonInc2 };
            LoadMe(ButtonDec1);
            LoadMe(ButtonDec2);
            LoadMe(ButtonInc1);            
            LoadMe(ButtonInc2);
        }

        /// <summary>
        /// Reads the resource header for the image's Type, then extracts the image into its
        /// field_4.
        /// </summary>
        private static void LoadMe(s_MenuImage img)
        {
            ResourceProc.w_ReadResourceHeader(img.Type, 0);
            ResourceProc.w_ExtractImage(ref img.field_4, null);
        }
    }
}
