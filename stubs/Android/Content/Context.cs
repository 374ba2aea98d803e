// Stands in for Android's android.content.Context: Android itself doesn't run here.
using System.Collections.Generic;

namespace Android.Content
{
    public class Context
    {
        private readonly Dictionary<string, ISharedPreferences> _preferences = new Dictionary<string, ISharedPreferences>();

        /// <summary>
        /// The app's own files folder, which the host sets.
        /// </summary>
        public Java.IO.File FilesDir { get; set; }

        /// <summary>
        /// The named preferences, kept in the files folder's shared_prefs.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            if (!_preferences.ContainsKey(name))
            {
                _preferences[name] = new SharedPreferences(System.IO.Path.Combine(FilesDir.AbsolutePath, "shared_prefs", name));
            }
            return _preferences[name];
        }
    }
}
