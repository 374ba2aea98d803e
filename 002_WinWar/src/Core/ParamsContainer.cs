/*
 * Holds shared static state: an image reference and the base directory for data paths.
 */
namespace WinWar.Core
{
    public class ParamsContainer
    {
        public static WarImage V_IMAGE_PTR = null;
        public static string V_CUR_DIRECTORY = "";
    }
}
