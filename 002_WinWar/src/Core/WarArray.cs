/*
 * Treats a byte array as consecutive structs of T from a start offset, marshalling each element
 * through a temporary unmanaged buffer on every access. A read returns a copy, so a changed
 * element must be written back through the setter.
 */
using System;
using System.Runtime.InteropServices;

namespace WinWar.Core;

public class WarArray<T> : IIndexer<T>
{
    private byte[] _body;
    private int _offset;
    private int _size;
    public int Size;
    /// <summary>
    /// Size is stored as given, or -1 from the two-argument constructor; the indexer does not check
    /// it.
    /// </summary>
    public WarArray(byte[] body, int offset, int size)
    {
        _body = body;
        _offset = offset;
        Size = size;
    }
    public WarArray(byte[] body, int offset) : this(body, offset, -1)
    {
    }
    public T this[int index] {
        get {
            int size = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(_body, _offset + index * size, ptr, size);
            T obj = Marshal.PtrToStructure<T>(ptr);
            Marshal.FreeHGlobal(ptr);
            return obj;
        }
        set {
            int size = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(value, ptr, false);
            Marshal.Copy(ptr, _body, _offset + index * size, size);
            Marshal.FreeHGlobal(ptr);
        }
    }

    /// <summary>
    /// Byte position of an element: offset 8, index 3 and a 4-byte T give 20.
    /// </summary>
    public int GetOffset(int index)
    {
        int size = Marshal.SizeOf<T>();
        return _offset + size * index;
    }
}
