/*
 * Reads and writes string values keyed by members of NewSettings.
 */
namespace WinWar.Core.New
{
    public interface INewSettingsProvider
    {
        string ReadSettings(NewSettings settings);

        void WriteSettings(NewSettings settings, string val);
    }
}
