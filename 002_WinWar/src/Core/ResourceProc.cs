/*
 * Opens the data archive and routes resource reads to one shared WarFile. Opening looks for the
 * file under a directory first and then under MainProc.byte_59870. It prepares the file as
 * compressed and builds ResourcesProvider over it. Reading takes two steps: w_ReadResourceHeader
 * selects a resource on _file, and then a w_ExtractResource overload pulls its data. The
 * ReadResource helpers make both calls in that order. The image helpers build WarImage data either
 * from an extracted header and body or from an entry in a sprite table.
 */
using System.IO;
using WinWar.Core.Api;
using WinWar.Core.Api.Interfaces;
using WinWar.Controls;
using WinWar.New;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    public class ResourceProc
    {
        private static WarFile _file = null;
        public static IResourcesProvider ResourcesProvider;

        public static WarFile w_OpenDataFile(string fileName)
        {
            // An empty directory leaves fileName as given. If neither lookup opens a stream, null
            // is returned and the previous _file and ResourcesProvider stay in place.
            var stream = w_PrepareDataFile(fileName, string.Empty);

            if (stream != null)
            {
                _file = new WarFile();
                _file.w_PrepareCompressedFile(stream);
                ResourcesProvider = new WinWar.Core.Resources.Common.ResourceProviderBase(_file);

                return _file;
            }

            return null;
        }

        public static void w_OpenDataFile()
        {
            var stream = w_PrepareDataFile(Path.Combine("DATA", Strings.aData_war));

            if (stream != null)
            {
                _file = new WarFile();
                _file.w_PrepareCompressedFile(stream);
                ResourcesProvider = new WinWar.Core.Resources.Common.ResourceProviderBase(_file);
            }
        }

        public static Stream w_PrepareDataFile(string path)
        {
            return w_PrepareDataFile(path, ParamsContainer.V_CUR_DIRECTORY);
        }

        private static Stream w_PrepareDataFile(string path, string dir)
        {
            var fileName = Path.Combine(dir, path);
            // The counter goes up around the open and comes back down, so its net change is zero.
            FileProc.V_FILES_OPENED++;
            var stream = FileProc.w_FileOpen(fileName, Strings.aRb_0);

            // When the first open gives null, the same relative path is tried under
            // MainProc.byte_59870.
            if (stream == null) { stream = FileProc.w_FileOpen(Path.Combine(MainProc.byte_59870, path), Strings.aRb_0); }

            FileProc.V_FILES_OPENED--;

            return stream;
        }

        internal static s_Cursor w_ExtractCursor()
        {
            var res = w_ExtractResource<s_Cursor>(4);
            // BodyPtr is passed by ref, so the cursor's image header and body are extracted into
            // it.
            w_ExtractImage(ref res.BodyPtr, null);

            return res;
        }

        internal static int w_ReadResourceHeader(int resourceId, int edx)
        {
            return _file.w_ReadResourceHeader(resourceId, edx);
        }

        public static void ReadResource<T>(int resourceId, T output) where T : IResourceBase
        {
            w_ReadResourceHeader(resourceId, 0);
            w_ExtractResource<T>(output, 0);
        }

        public static void ReadResource<T>(int resourceId, T output, int offset) where T : IResourceBase
        {
            w_ReadResourceHeader(resourceId, 0);
            // Sets the write position and calls _file directly, skipping the rewind to 0 that
            // w_ExtractResource<T>(output, size) does.
            output.Position = offset;
            _file.w_ExtractResource<T>(output, 0);
        }

        public static T ReadResource<T>(int resourceId) where T : WarStream
        {
            w_ReadResourceHeader(resourceId, 0);

            return w_ExtractResource<T>(null, 0);
        }

        public static WarStream ExtractResource(int resourceId)
        {
            w_ReadResourceHeader(resourceId, 0);

            return w_ExtractResource(null, 0);
        }

        internal static WarStream w_ExtractResource(WarStream output, int size)
        {
            return w_ExtractResource<WarStream>(output, size);
        }

        internal static byte[] w_ExtractResource(int size)
        {
            return w_ExtractResource(null, size).Body;
        }

        internal static T w_ExtractResource2<T>(T output, int size) where T : IResourceBase
        {
            return _file.w_ExtractResource<T>(output, size);
        }

        internal static T w_ExtractResource<T>(T output, int size) where T : IResourceBase
        {
            // Rewinds a supplied buffer so the resource is written from its start.
            if (output != null) { output.Position = 0; }

            return _file.w_ExtractResource<T>(output, size);
        }

        internal static T w_ExtractResource<T>(T output) where T : IResourceBase
        {
            return w_ExtractResource<T>(output, 0);
        }

        internal static T w_ExtractResource<T>() where T : IResourceBase
        {
            return w_ExtractResource<T>(default(T), 0);
        }

        internal static T w_ExtractResource<T>(int size) where T : IResourceBase
        {
            return _file.w_ExtractResource<T>(size);
        }

        internal static void w_FillImageWithSprite(WarStream sprites, WarImage image, int index)
        {
            // Sprite entries are 8 bytes apart starting at byte 4. For example, index 2 reads the
            // entry at byte 20.
            s_Sprite sprite = new s_Sprite(sprites.Body, index * 8 + 4);
            image.SizeX = sprite.SizeX;
            image.SizeY = sprite.SizeY;
            image.BodyPtr = new WarStream(sprites, sprite.BodyOffset);
        }

        internal static void w_ExtractImage(ref WarImage image, WarStream body)
        {
            // A 4-byte image record is read first, then the body into the given stream.
            image = w_ExtractResource<WarImage>(image, 4);
            image.BodyPtr = w_ExtractResource(body, 0);
        }

        internal static MenuPanel w_ExtractMenuRes(int resourceId)
        {
            // The value returned by the header call sizes the LocalizationStream.
            int size = w_ReadResourceHeader(resourceId, 0);
            return new MenuPanel(w_ExtractResource<LocalizationStream>(new LocalizationStream(size), 0));
        }
    }
}
