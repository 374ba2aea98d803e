/*
 * A byte-addressed resource with a settable position, a read-only size, and reads and writes at an
 * offset.
 */
using System;

namespace WinWar.Core.Interfaces.Resources
{
    public interface IResourceBase
    {
        int Position { get; set; }
        
        int Size { get; }

        void WriteByte(int offset, Byte val);

        Byte ReadByte(int offset);
    }
}
