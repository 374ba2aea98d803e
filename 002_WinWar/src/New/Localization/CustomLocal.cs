/*
 * Loads a localization from a UTF-8, INI-style text file on top of DefaultLocal. The language,
 * interface, menu and custom sections fill the name, the encoding and the string tables. Each
 * resources_war section builds a WarFileProvider set up by its keys. A MultiFilesProvider over the
 * Custom table is added before parsing, and after parsing the provider list is sorted by Priority.
 * GetResource asks the providers in that order and falls back to the main data file. String
 * lookups fall back to the base class, which returns the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WinWar.Core;
using WinWar.Core.New.Localization;

namespace WinWar.New.Localization
{
    class CustomLocal : DefaultLocal
    {
        private List<LocalResProvider> _resourcesProvider = new List<LocalResProvider>();
        public Dictionary<string, string> Interface = new Dictionary<string, string>();
        public Dictionary<string, string> Menu = new Dictionary<string, string>();
        public Dictionary<string, string> Proirity = new Dictionary<string, string>();
        public Dictionary<int, string> Custom = new Dictionary<int, string>();

        public CustomLocal(string file)
        {
            ReadIniFile(file);
        }

        public override string GetName()
        {
            return Name;
        }

        public override void Setup()
        {
            // This replaces the base Setup without calling it, so ResourceProc.w_OpenDataFile is
            // not run here. The providers are set up before the fonts are read.
            foreach (var rp in _resourcesProvider)
            {
                rp.Setup();
            }

            TextProc.V_FONT = GetFont(215);
            TextProc.V_FONT_2 = GetFont(216);
            TextProc.V_FONT_PTR = TextProc.V_FONT;
        }

        public override string GetInterface(string str)
        {
            // Null or empty input is returned at once, because Dictionary.ContainsKey throws on a
            // null key.
            if (string.IsNullOrEmpty(str)) { return str; }

            return Interface.ContainsKey(str) ? Interface[str] : base.GetInterface(str);
        }

        public override string GetMenu(string str)
        {
            return Menu.ContainsKey(str) ? Menu[str] : base.GetMenu(str);
        }

        public override WarStream GetResource(int resourceId)
        {
            foreach (var rp in _resourcesProvider)
            {
                if (rp.HasResource(resourceId))
                {
                    return rp.GetResource(resourceId);
                }
            }

            return base.GetResource(resourceId);
        }

        private void ReadIniFile(string file)
        {
            var section = string.Empty;
            LocalResProvider tmp = null;
            var lines = File.ReadAllLines(file, Encoding.UTF8);

            _resourcesProvider.Add(new MultiFilesProvider(Custom));

            foreach (string text in lines)
            {
                var str1 = text.Trim();

                // Lines are trimmed first, and blank lines and lines starting with '#' are
                // skipped.
                if (string.IsNullOrEmpty(str1) || str1.StartsWith("#")) { continue; }

                if (str1.StartsWith("[") && str1.EndsWith("]"))
                {
                    // A new section header closes the previous resources_war provider, which is
                    // kept only if Init returns true.
                    if (tmp != null && tmp.Init())
                    {
                        _resourcesProvider.Add(tmp);
                    }

                    // Section names are lowercased, so they match case-insensitively. Keys in
                    // interface and menu stay case-sensitive.
                    section = str1.Trim(new char[] { '[', ']' }).ToLower();
                    tmp = (section == "resources_war") ? new WarFileProvider() as LocalResProvider : null;

                    continue;
                }

                if (!str1.Contains("=")) { continue; }

                var arr = str1.Split(new[] { '=' });

                // A line with more than one '=' splits into more than two parts and is skipped.
                // For example, "a=b=c" gives three parts.
                if (arr.Length != 2) { continue; }

                switch (section)
                {
                    case "language":
                        SetLanguage(arr[0].Trim().ToLower(), arr[1].Trim());
                        break;
                    case "interface":
                        // Dictionary.Add throws ArgumentException on a repeated key, which stops
                        // the whole load.
                        Interface.Add(arr[0].Trim(), arr[1].Trim());
                        break;
                    case "menu":
                        Menu.Add(arr[0].Trim(), arr[1].Trim());
                        break;
                    case "custom":
                        int key;
                        // Non-integer keys in the custom section are ignored.
                        if (int.TryParse(arr[0].Trim(), out key))
                        {
                            Custom.Add(key, arr[1].Trim());
                        }
                        break;
                    default:
                        // Other sections, and lines before any header (section is empty), apply
                        // only while a resources_war provider is open.
                        if (tmp != null)
                        {
                            SetResource(arr[0].Trim().ToLower(), arr[1].Trim(), tmp);
                        }
                        break;
                }
            }

            // Closes the last section, which no further header would close.
            if (tmp != null && tmp.Init()) { _resourcesProvider.Add(tmp); }

            // Ascending order, so lower Priority values are asked first. List.Sort is unstable, so
            // providers with equal priority have no fixed order.
            _resourcesProvider.Sort((t1, t2) => t1.Priority.CompareTo(t2.Priority));
        }

        private void SetResource(string key, string value, LocalResProvider res)
        {
            switch (key)
            {
                case "proirity":
                    int v;
                    // A non-numeric value leaves the priority unchanged. Keys other than the two
                    // handled here are ignored.
                    if (int.TryParse(value, out v))
                    {
                        res.Priority = v;
                        break;
                    }

                    break;
                case "path":
                    res.ResourcePath = value;
                    break;
            }
        }

        private void SetLanguage(string key, string value)
        {
            switch (key)
            {
                case "codepage":
                    // Encoding.GetEncoding throws on an unknown code page name.
                    LocalEncoding = Encoding.GetEncoding(value);
                    break;
                case "name":
                    Name = value;
                    break;
            }
        }
    }
}
