/*
 * Reads winwar.ini from the current directory when constructed, splits each line at '=', and
 * passes the trimmed name and value to Recognize, which picks up only codepage.
 */
namespace WinWar.Core.New
{
    using System;
    using System.IO;

    public class NewSettingsProvider
    {
        public String CodePage;

        public NewSettingsProvider()
        {
            // Any read failure, such as a missing file, is swallowed and leaves CodePage null.
            try
            {
                String[] configLines = File.ReadAllLines(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "winwar.ini"));

                foreach (var confLine in configLines)
                {
                    this.ParseLine(confLine);
                }
            }
            catch
            {
                
            }
        }

        private void ParseLine(String line)
        {
            var tmp = line.Split('=');

            // Lines without exactly one '=' are skipped; 'a=b=c' splits into three parts and is
            // ignored.
            if (tmp.Length != 2)
            {
                return;
            }

            this.Recognize(tmp[0].Trim(), tmp[1].Trim());
        }

        protected virtual void Recognize(String name, String value)
        {
            if (name == "codepage")
            {
                this.CodePage = value;
            }
        }
    }
}
