/*
 * Wraps a byte array as a random-access buffer with a cursor, Position, and a base _offset added
 * to most accesses. Methods that take an offset read or write at _offset + offset and leave
 * Position alone. ReadByte and WriteByte without an offset advance Position by one, while the
 * 16-bit Position-based methods leave it unchanged. The constructor that takes another WarStream
 * shares that stream's array, so writes through either one are seen by both.
 */
using System;
using WinWar.Core.Interfaces.Resources;
using WinWar.Core.Utils;

namespace WinWar.Core
{
    public class WarStream : IResourceBase, IIndexer<byte>
    {
        protected byte[] _body;
        protected int _offset;

        /// <summary>
        /// The reading and writing methods treat it as relative to _offset.
        /// </summary>
        public int Position { get; set; }

        public WarStream(int size)
        {
            _body = new byte[size];
        }

        /// <summary>
        /// Copies the whole stream from its start, then sets Position to where the stream was when
        /// it was passed in.
        /// </summary>
        public WarStream(System.IO.Stream stream)
        {
            int offset = (int)stream.Position;
            _body = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(_body, 0, (int)stream.Length);
            Position = offset;
        }

        public WarStream(byte[] body)
        {
            // Keeps the given array itself, so changes are shared with the caller.
            _body = body;
        }

        public WarStream(WarStream body, int offset)
        {
            _body = body._body;
            _offset = offset;
        }

        public byte[] Body
        {
            get { return _body; }
        }

        public int Size
        {
            get { return _body.Length; }
        }

        /// <summary>
        /// The indexer, Body and Size ignore _offset and work on the whole array.
        /// </summary>
        public byte this[int index]
        {
            get { return _body[index]; }
            set { _body[index] = value; }
        }

        public short ReadInt16(int offset)
        {
            return NewBitConverter.ToInt16(_body, _offset + offset);
        }

        public void WriteInt16(int offset, short val)
        {
            Array.Copy(NewBitConverter.GetBytes(val), 0, _body, _offset + offset, 2);
        }

        /// <summary>
        /// Reads at Position but does not advance it, unlike ReadByte().
        /// </summary>
        public short ReadInt16()
        {
            return NewBitConverter.ToInt16(_body, _offset + Position);
        }

        public ushort ReadUInt16()
        {
            return NewBitConverter.ToUInt16(_body, _offset + Position);
        }

        public void WriteInt16(short val)
        {
            Array.Copy(NewBitConverter.GetBytes(val), 0, _body, _offset + Position, 2);
        }

        public ushort ReadUInt16(int offset)
        {
            return NewBitConverter.ToUInt16(_body, _offset + offset);
        }

        public void WriteUInt16(int offset, ushort val)
        {
            Array.Copy(NewBitConverter.GetBytes(val), 0, _body, _offset + offset, 2);
        }

        public int ReadInt32(int offset)
        {
            return NewBitConverter.ToInt32(_body, _offset + offset);
        }

        public void WriteInt32(int offset, int val)
        {
            Array.Copy(NewBitConverter.GetBytes(val), 0, _body, _offset + offset, 4);
        }

        public uint ReadUInt32(int offset)
        {
            return NewBitConverter.ToUInt32(_body, _offset + offset);
        }

        public void WriteUInt32(int offset, uint val)
        {
            Array.Copy(NewBitConverter.GetBytes(val), 0, _body, _offset + offset, 4);
        }

        public byte ReadByte(int offset)
        {
            return _body[_offset + offset];
        }

        public byte PeekByte()
        {
            return _body[_offset + Position];
        }

        public byte ReadByte()
        {
            byte val = _body[_offset + Position];
            Position++;
            return val;
        }

        public void WriteByte(int offset, byte val)
        {
            _body[_offset + offset] = val;
        }

        public void WriteByte(byte val)
        {
            _body[Position + _offset] = val;
            Position++;
        }

        /// <summary>
        /// Zeroes the entire array, including bytes before _offset and any bytes shared with other
        /// views.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _body.Length; i++)
            {
                _body[i] = 0;
            }
        }
    }
}
