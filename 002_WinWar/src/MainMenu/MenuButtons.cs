/*
 * Builds button readers of type T over the shared Body on first use and caches them. The indexer
 * turns an index into a byte offset of index times _size; for example, index 3 with size 8 gives
 * key 24, read at 24 + _offset.
 */
using System;
using System.Collections.Generic;
using WinWar.Core;

namespace WinWar.MainMenu
{
    class MenuButtons<T> : WarStream where T : WarStream
    {
        private Dictionary<Int32, T> _buttons = new Dictionary<int, T>();
        private Int32 _size;

        public MenuButtons(Byte[] body, Int32 offset, Int32 size) : base(body)
        {
            this._offset = offset;
            this._size = size;
        }

        public T this[Int32 index]
        {
            get { return GetButton(index * _size); }
        }

        private T GetButton(Int32 offset)
        {
            if (_buttons.ContainsKey(offset) == false)
                _buttons.Add(offset, (T)Activator.CreateInstance(typeof(T), Body, offset + _offset));
            // Position is set again on every access, to the offset without _offset added.
            _buttons[offset].Position = offset;
            return _buttons[offset];
        }
    }
}
