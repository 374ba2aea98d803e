using System;
using System.IO;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    /// <summary>
    /// A saved game: a header with its name and level, then the blocks in the order that
    /// LevelProc.w_LoadLevelData reads them.
    /// </summary>
    public class SaveFile
    {
        private Stream _stream;

        public SaveFile(Stream stream)
        {
            _stream = stream;
        }

        internal bool ReadHeader()
        {
            throw new NotImplementedException();
        }

        internal bool WriteHeader(string name)
        {
            throw new NotImplementedException();
        }

        internal SaveFile w_SaveFile_Open()
        {
            throw new NotImplementedException();
        }

        internal void w_SaveFile_Read(IResourceBase dest, int size)
        {
            throw new NotImplementedException();
        }

        internal void sub_249E0()
        {
            throw new NotImplementedException();
        }

        internal void w_SaveGame()
        {
            throw new NotImplementedException();
        }

        internal void Close()
        {
            _stream.Close();
        }
    }
}
