// Stands in for Android's stored preferences: Android itself doesn't run here. They are kept as
// key=value lines in one file.
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public SharedPreferences(string path)
        {
            _path = path;
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    _values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }

        public string GetString(string key, string defValue)
        {
            return _values.TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            // A put shows in GetString at once, even before Apply, whereas Android's editor holds
            // its changes until commit or apply.
            _values[key] = value;
            return this;
        }

        public void Apply()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var lines = new List<string>();
            foreach (var entry in _values)
            {
                lines.Add(entry.Key + "=" + entry.Value);
            }
            File.WriteAllLines(_path, lines);
        }
    }
}
