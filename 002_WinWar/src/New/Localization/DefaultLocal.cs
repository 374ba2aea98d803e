/*
 * Base localization: it returns strings unchanged and reads resources and fonts from the main data
 * file. It uses ASCII unless the settings name a code page. Setup opens the data file before
 * loading fonts 215 and 216, because GetFont reads through ResourceProc.ResourcesProvider, which
 * that open creates.
 */
using System.Text;
using WinWar.Core;
using WinWar.Core.Api.New;

namespace WinWar.New.Localization
{
    class DefaultLocal : ILocalizable, IResourcesProvider
    {
        protected Encoding LocalEncoding = Encoding.ASCII;
        protected string Name = "Original";

        public DefaultLocal()
        {
            // Any failure while reading the code page, such as an unknown name, is swallowed and
            // ASCII stays in use.
            try
            {
                if (MainProc.NewSettings2 != null && !string.IsNullOrEmpty(MainProc.NewSettings2.CodePage)) { LocalEncoding = Encoding.GetEncoding(MainProc.NewSettings2.CodePage); }
            }
            catch { }
        }

        public virtual string GetMenu(string str)
        {
            return str;
        }

        public Encoding GetEncoding()
        {
            return LocalEncoding;
        }

        public virtual s_Font GetFont(int resourceId)
        {
            return ResourceProc.ResourcesProvider.w_ExtractFont(resourceId);
        }

        public virtual string GetInterface(string str)
        {
            return str;
        }

        public virtual string GetName()
        {
            return Name;
        }

        public virtual WarStream GetResource(int resourceId)
        {
            return ResourceProc.ExtractResource(resourceId);
        }

        public virtual void Setup()
        {
            ResourceProc.w_OpenDataFile();
            TextProc.V_FONT = GetFont(215);
            TextProc.V_FONT_2 = GetFont(216);
            TextProc.V_FONT_PTR = TextProc.V_FONT;
        }

        public void GetResource(WarStream stream, int resourceId)
        {
            var str = GetResource(resourceId);
            // stream.Body must be at least as long as the resource body, or Array.Copy throws.
            System.Array.Copy(str.Body, stream.Body, str.Body.Length);
        }
    }
}
