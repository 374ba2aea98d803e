/*
 * Holds only an empty constructor and does not derive from LocalResProvider.
 */
namespace WinWar.Core.New.Localization
{
    class ZipFileProvider
    {
        public ZipFileProvider()
        {

        }
    }
}
