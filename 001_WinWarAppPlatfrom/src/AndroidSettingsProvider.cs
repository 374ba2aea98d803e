/*
 * Stores each new setting as a string in the app's private shared preferences file "winwar", keyed
 * by the setting's ToString text.
 */
using Android.Content;
using WinWar.Core.New;

namespace WinWarApp.Platfrom
{
    /// <summary>
    /// The new settings, kept in the app's preferences.
    /// </summary>
    public class AndroidSettingsProvider : INewSettingsProvider
    {
        private readonly ISharedPreferences _preferences;

        public AndroidSettingsProvider(Context context)
        {
            _preferences = context.GetSharedPreferences("winwar", FileCreationMode.Private);
        }

        public string ReadSettings(NewSettings settings)
        {
            // A setting that was never written reads back as the empty string.
            return _preferences.GetString(settings.ToString(), string.Empty);
        }

        public void WriteSettings(NewSettings settings, string val)
        {
            // Apply updates the in-memory preferences at once and writes them to disk in the
            // background.
            _preferences.Edit().PutString(settings.ToString(), val).Apply();
        }
    }
}
