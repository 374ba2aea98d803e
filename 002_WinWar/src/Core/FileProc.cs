using System.IO;

namespace WinWar.Core
{
    /// <summary>
    /// File access under the C runtime's names.
    /// </summary>
    internal class FileProc
    {
        internal static int V_FILES_OPENED;

        /// <summary>
        /// Opens the file in the C mode given ("rb" reads, "wb" writes); null when it can't.
        /// </summary>
        internal static Stream w_FileOpen(string fileName, string mode)
        {
            try
            {
                if (mode.StartsWith("w"))
                {
                    return new FileStream(fileName, FileMode.Create, FileAccess.Write);
                }
                return new FileStream(fileName, FileMode.Open, FileAccess.Read);
            }
            catch (IOException)
            {
                return null;
            }
            catch (System.UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads count items of size bytes into dest from its Position on, and returns the bytes
        /// read. dest's Position stays where it was.
        /// </summary>
        internal static int w_FileRead(WarStream dest, int size, Stream file, int count)
        {
            var buffer = new byte[size * count];
            int read = 0;
            while (read < buffer.Length)
            {
                int n = file.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    break;
                }
                read += n;
            }
            for (int i = 0; i < read; i++)
            {
                dest.WriteByte(dest.Position + i, buffer[i]);
            }
            return read;
        }

        /// <summary>
        /// Reads the whole file into dest, which takes at least minSize and at most maxSize
        /// bytes. Returns the bytes read, 0 when the file is missing or its size is out of range.
        /// </summary>
        internal static int w_FileReadAll(string fileName, int minSize, int maxSize, WarStream dest, int edx)
        {
            var file = w_FileOpen(fileName, "rb");
            if (file == null)
            {
                return 0;
            }
            using (file)
            {
                if (file.Length < minSize || file.Length > maxSize)
                {
                    return 0;
                }
                return w_FileRead(dest, 1, file, (int)file.Length);
            }
        }
    }
}
