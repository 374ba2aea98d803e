using System;
using System.IO;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    /// <summary>
    /// The packed data archive: a table of entry offsets, each entry stored plain or compressed.
    /// w_ReadResourceHeader makes an entry the current one; the extracts read from it.
    /// </summary>
    public class WarFile
    {
        internal void w_PrepareCompressedFile(Stream stream)
        {
            throw new NotImplementedException();
        }

        internal int w_ReadResourceHeader(int resourceId, int edx)
        {
            throw new NotImplementedException();
        }

        internal T w_ExtractResource<T>(T eax, int edx) where T : IResourceBase
        {
            throw new NotImplementedException();
        }

        internal T w_ExtractResource<T>(int size) where T : IResourceBase
        {
            throw new NotImplementedException();
        }
    }
}
