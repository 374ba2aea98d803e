using System;
using System.IO;
using System.Text;
using WinWar.Core.Interfaces.Resources;
using WinWar.Game;
using WinWar.Game.GameObjects;

namespace WinWar.Core
{
    /// <summary>
    /// A saved game: a 44-byte header (the name in 32 bytes, the level id and the custom-map flag
    /// in the next 8, then the tag "War1"), then the blocks in the order that
    /// LevelProc.w_LoadLevelData reads them.
    /// </summary>
    public class SaveFile
    {
        private const uint TAG = 829579607;
        private const int HEADER_SIZE = 44;

        private Stream _stream;

        public SaveFile(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Reads the header; false when the file is too short for one or its tag is not the
        /// game's.
        /// </summary>
        internal bool ReadHeader()
        {
            var header = new byte[HEADER_SIZE];
            return w_ReadAll(header) && BitConverter.ToUInt32(header, 40) == TAG;
        }

        internal bool WriteHeader(string name)
        {
            var header = new byte[HEADER_SIZE];
            Encoding.ASCII.GetBytes(name, 0, Math.Min(name.Length, 31), header, 0);
            BitConverter.GetBytes(LevelProc.V_COUNTERS.V_CUR_LEVEL_ID).CopyTo(header, 32);
            BitConverter.GetBytes(LevelProc.V_COUNTERS.IsCustomMap).CopyTo(header, 34);
            BitConverter.GetBytes(TAG).CopyTo(header, 40);
            _stream.Write(header, 0, HEADER_SIZE);
            return true;
        }

        /// <summary>
        /// Opens the chosen save again, on its own, past its header, ready for its blocks to be
        /// read (the caller closes this one); null when it can no longer be read.
        /// </summary>
        internal SaveFile w_SaveFile_Open()
        {
            Stream stream = _stream is FileStream file ? FileProc.w_FileOpen(file.Name, "rb") : new MemoryStream(((MemoryStream)_stream).ToArray());
            if (stream == null)
            {
                return null;
            }
            var save = new SaveFile(stream);
            if (!save.ReadHeader())
            {
                save.Close();
                return null;
            }
            return save;
        }

        internal void w_SaveFile_Read(IResourceBase dest, int size)
        {
            var data = new byte[size];
            if (!w_ReadAll(data))
            {
                throw new EndOfStreamException("The saved game ends early.");
            }
            for (int i = 0; i < size; i++)
            {
                dest.WriteByte(i, data[i]);
            }
        }

        /// <summary>
        /// After the last block is read: the file is closed.
        /// </summary>
        internal void sub_249E0()
        {
            Close();
        }

        /// <summary>
        /// Writes the running game after the header: the objects' and bullets' references as pool
        /// codes, then every block in the order the load reads them.
        /// </summary>
        internal void w_SaveGame()
        {
            LevelProc.V_OBJECTS_PTR.sub_24AA8(true);
            BulletsContainer.sub_24B88(true);
            IResourceBase[] blocks =
            {
                MainProc.V_PREFERENCES, LevelProc.V_LEVEL_DATA, LevelProc.V_COUNTERS, LevelProc.V_MAP_TILES,
                LevelProc.V_LOGIC_MAP_PTR, LevelProc.V_OBJECT_MAP_PTR, LevelProc.V_MAP_VISIBILITY,
                LevelProc.V_OBJECTS_PTR, BulletsContainer.V_BULLETS_PTR
            };
            foreach (IResourceBase block in blocks)
            {
                var data = new byte[block.Size];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = block.ReadByte(i);
                }
                _stream.Write(data, 0, data.Length);
            }
            Close();
        }

        internal void Close()
        {
            _stream.Close();
        }

        private bool w_ReadAll(byte[] data)
        {
            int read = 0;
            while (read < data.Length)
            {
                int count = _stream.Read(data, read, data.Length - read);
                if (count <= 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }
    }
}
