using System.Linq;
using WinWar.Core;

namespace WinWar.Game
{
    /// <summary>
    /// Grid of object references, 64 cells per row, stored as 32-bit offsets; -1 marks an empty
    /// cell.
    /// </summary>
    public class ObjectMap : WarStream
    {
        // class addr 0059B1A4  -- offset table
        // class addr 0059B190  -- handler table

        public ObjectMap(int size) : base(size)
        {
        }

        public virtual s_Object this[int address]
        {
            get
            {
                 // Each cell is 4 bytes, so the index is multiplied by 4; the stored offset is
                 // decoded back into an object.
                 return LevelProc.V_OBJECTS_PTR.w_CodeOrDecodeObj_0(ReadInt32(address * 4));
            }
            set
            {
                int offset = -1;
                if (value != null)
                {
                    offset = value.GetOffset();
                }
                WriteInt32(address * 4, offset);
            }
        }

        /// <summary>
        /// 0058:0027 - Returns object from map by coordinates
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public virtual s_Object this[int x, int y]
        {
            get
            {
                return this[y * 64 + x];
            }
            set
            {
                this[y * 64 + x] = value;
            }
        }

        /// <summary>
        /// 0058:024E
        /// </summary>
        public void sub_24A68()
        {
        }
    }
}
