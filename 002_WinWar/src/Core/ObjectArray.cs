using System;

namespace WinWar.Core
{
    /// <summary>
    /// A fixed pool of count records of size bytes over one buffer. Each slot keeps one record
    /// object, so plain fields of a record live as long as the pool.
    /// </summary>
    public class ObjectArray<T> : WarStream where T : WarStream
    {
        protected T[] _items;
        protected int _recordSize;

        public ObjectArray(int count, int recordSize) : base(count * recordSize)
        {
            _items = new T[count];
            _recordSize = recordSize;
        }

        public int Length
        {
            get { return _items.Length; }
        }

        public new T this[int index]
        {
            get
            {
                if (_items[index] == null)
                {
                    _items[index] = (T)Activator.CreateInstance(typeof(T), this, index * _recordSize);
                }
                return _items[index];
            }
        }
    }
}
