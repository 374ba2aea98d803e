/*
 * Lists the available localizations. The built-in default comes first and is selected at start,
 * followed by one CustomLocal for each .ini file in the LANG folder under the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WinWar.Core;
using WinWar.New.Localization;

namespace WinWar.New
{
    public class LocalizationProvider
    {
        public static List<ILocalizable> Entities;
        public static ILocalizable SelectedLocal;

        static LocalizationProvider()
        {
            Entities = new List<ILocalizable>();
            Entities.Add(new DefaultLocal());
            SelectedLocal = Entities[ 0];
            var langDir = Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "LANG");
            if ( !Directory.Exists(langDir))
            {
                return;
            }
            // Without a LANG folder only the default exists. A file whose CustomLocal constructor
            // throws is left out of the list.
            string[] files = Directory.GetFiles(langDir, "*.ini");
            for (Int32 i = 0; i < files.Length; i++)
            {
                try
                {
                    var entity = new CustomLocal(files[i]);
                    Entities.Add(entity);
                }
                catch (Exception)
                {
                    // Silent pass invalid files
                }
              
            }

            


        }

    }
}
