using WinWar.Game;

namespace WinWar.Core
{
    /// <summary>
    /// The object pool. A slot is an s_Structure when its type is a structure, else an s_Unit.
    /// Objects are coded as their pool index (GetOffset), and null as -1, for the object map,
    /// saves and network packets.
    /// </summary>
    public class ObjectArrayEx : ObjectArray<s_Object>
    {
        public ObjectArrayEx(int count, int recordSize) : base(count, recordSize) {}

        public new s_Object this[int index]
        {
            get
            {
                int offset = index * _recordSize;
                bool isStructure = _body[offset + 8] >= ObjectTypes.Mud;
                if (_items[index] == null || _items[index].IsStructure() != isStructure)
                {
                    _items[index] = isStructure ? new s_Structure(this, offset) : new s_Unit(this, offset);
                }
                return _items[index];
            }
        }

        internal s_Object w_CodeOrDecodeObj_0(int code)
        {
            if (code < 0 || code >= Lenght)
            {
                return null;
            }
            return this[code];
        }

        internal short w_CodeOrDecodeObj_1(s_Object obj)
        {
            if (obj == null)
            {
                return -1;
            }
            return obj.GetOffset();
        }

        /// <summary>
        /// After a saved pool is read back: the plain fields of each object, which a save does not
        /// hold, start afresh, and each slot takes the kind of record its type needs.
        /// </summary>
        internal void sub_24AA8(bool code)
        {
            for (int i = 0; i < Lenght; i++)
            {
                _items[i] = null;
            }
        }
    }
}
