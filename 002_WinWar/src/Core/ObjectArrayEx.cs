using WinWar.Game;
using WinWar.Game.GameObjects;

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
            if (code < 0 || code >= Length)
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
        /// With code set, before a save: each object's references (its attacker, its planned
        /// target, a unit's target and last target, a structure's effect) go into spare bytes of
        /// its record as pool codes. Without, after a saved pool is read back: each slot takes a
        /// fresh record of the kind its type needs, and the references come back from the codes.
        /// </summary>
        internal void sub_24AA8(bool code)
        {
            if (!code)
            {
                for (int i = 0; i < Length; i++)
                {
                    _items[i] = null;
                }
            }
            for (int i = 0; i < Length; i++)
            {
                s_Object obj = this[i];
                if (code)
                {
                    obj.WriteInt16(88, w_CodeOrDecodeObj_1(obj.ResponseTarget));
                    obj.WriteInt16(90, w_CodeOrDecodeObj_1(obj.PlannedAction.Target));
                    obj.WriteUInt16(68, (ushort)obj.PlannedAction.Flag);
                }
                else
                {
                    obj.ResponseTarget = w_CodeOrDecodeObj_0(obj.ReadInt16(88));
                    obj.PlannedAction = new s_PlannedAction { Target = w_CodeOrDecodeObj_0(obj.ReadInt16(90)), Flag = (PlannedActionFlagsEnum)obj.ReadUInt16(68) };
                }
                if (obj is s_Unit unit)
                {
                    if (code)
                    {
                        unit.WriteInt16(78, w_CodeOrDecodeObj_1(unit.TargetPointer));
                        unit.WriteInt16(80, w_CodeOrDecodeObj_1(unit.LastTarget));
                    }
                    else
                    {
                        unit.TargetPointer = w_CodeOrDecodeObj_0(unit.ReadInt16(78));
                        unit.LastTarget = w_CodeOrDecodeObj_0(unit.ReadInt16(80));
                    }
                }
                else if (obj is s_Structure structure)
                {
                    if (code)
                    {
                        structure.WriteInt16(38, structure.StructureEffect == null ? (short)-1 : structure.StructureEffect.GetOffset());
                    }
                    else
                    {
                        short effect = structure.ReadInt16(38);
                        structure.StructureEffect = effect < 0 ? null : BulletsContainer.V_BULLETS_PTR[effect];
                    }
                }
            }
        }
    }
}
