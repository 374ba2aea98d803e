using System;
using System.IO;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    /// <summary>
    /// The packed data archive: a 4-byte archive id, a 16-bit entry count and 2 spare bytes, then
    /// one 32-bit offset an entry. Each entry starts with a 32-bit header, the unpacked size in
    /// its low 24 bits and 0x20000000 set when the data after it is compressed.
    /// w_ReadResourceHeader unpacks an entry and makes it the current one; each extract then reads
    /// on from where the last one stopped.
    /// </summary>
    public class WarFile
    {
        internal const int COMPRESSED = 0x20000000;

        private Stream _stream;
        private int[] _offsets;
        private byte[] _entry = new byte[0];
        private int _entryPos;

        internal void w_PrepareCompressedFile(Stream stream)
        {
            _stream = stream;
            var header = new byte[8];
            _stream.Position = 0;
            ReadAll(header);
            int count = BitConverter.ToUInt16(header, 4);
            var table = new byte[count * 4];
            ReadAll(table);
            _offsets = new int[count];
            for (int i = 0; i < count; i++)
            {
                _offsets[i] = BitConverter.ToInt32(table, i * 4);
            }
        }

        /// <summary>
        /// Makes entry resourceId the current one and returns its unpacked size.
        /// </summary>
        internal int w_ReadResourceHeader(int resourceId, int edx)
        {
            if (resourceId < 0 || resourceId >= _offsets.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(resourceId), "no entry " + resourceId + " in the data file");
            }
            var header = new byte[4];
            _stream.Position = _offsets[resourceId];
            ReadAll(header);
            int value = BitConverter.ToInt32(header, 0);
            int size = value & 0xFFFFFF;
            if ((value & COMPRESSED) != 0)
            {
                int packedEnd = resourceId + 1 < _offsets.Length ? _offsets[resourceId + 1] : (int)_stream.Length;
                var packed = new byte[packedEnd - _offsets[resourceId] - 4];
                ReadAll(packed);
                _entry = Unpack(packed, size);
            }
            else
            {
                _entry = new byte[size];
                ReadAll(_entry);
            }
            _entryPos = 0;
            return size;
        }

        /// <summary>
        /// Reads size bytes of the current entry, or all that is left when size is 0, into output
        /// from its Position on, or into a new T of that size when output is null.
        /// </summary>
        internal T w_ExtractResource<T>(T output, int size) where T : IResourceBase
        {
            int count = size == 0 ? _entry.Length - _entryPos : size;
            if (output == null)
            {
                output = (T)Activator.CreateInstance(typeof(T), count);
            }
            else
            {
                count = Math.Min(count, output.Size - output.Position);
            }
            for (int i = 0; i < count; i++)
            {
                output.WriteByte(output.Position + i, _entry[_entryPos + i]);
            }
            _entryPos += count;
            return output;
        }

        internal T w_ExtractResource<T>(int size) where T : IResourceBase
        {
            return w_ExtractResource<T>(default(T), size);
        }

        /// <summary>
        /// LZSS over a 4096-byte window that starts filled with zeros, writing from position 4078:
        /// each flag byte tells, low bit first, whether the next of 8 items is a literal byte (1)
        /// or a 16-bit reference (0), with a 12-bit window position and a 4-bit length less 3.
        /// </summary>
        internal static byte[] Unpack(byte[] packed, int size)
        {
            var result = new byte[size];
            var window = new byte[4096];
            int windowPos = 4078;
            int inPos = 0;
            int outPos = 0;
            while (outPos < size)
            {
                int flags = packed[inPos++];
                for (int bit = 0; bit < 8 && outPos < size; bit++)
                {
                    if ((flags & (1 << bit)) != 0)
                    {
                        byte b = packed[inPos++];
                        result[outPos++] = b;
                        window[windowPos] = b;
                        windowPos = (windowPos + 1) & 0xFFF;
                    }
                    else
                    {
                        int reference = packed[inPos] | (packed[inPos + 1] << 8);
                        inPos += 2;
                        int from = reference & 0xFFF;
                        int length = (reference >> 12) + 3;
                        for (int i = 0; i < length && outPos < size; i++)
                        {
                            byte b = window[(from + i) & 0xFFF];
                            result[outPos++] = b;
                            window[windowPos] = b;
                            windowPos = (windowPos + 1) & 0xFFF;
                        }
                    }
                }
            }
            return result;
        }

        private void ReadAll(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = _stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    throw new EndOfStreamException("the data file ends inside an entry");
                }
                read += n;
            }
        }
    }
}
