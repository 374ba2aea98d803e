/*
 * Exposes a fixed layout of game and network settings as typed properties, each reading or writing
 * the WarStream at a constant byte offset with the width of its type.
 */
using System;

namespace WinWar.Core.Network.Packets {
	class s_GameNetInfo2 : WarStream {

		/// <summary>
		/// The 18 matches where the layout ends: the last field is two bytes at offset 16.
		/// </summary>
		public s_GameNetInfo2() : base(18) {
		}

		public s_GameNetInfo2(WarStream body, int offset) : base(body, offset) {
		}
		
		public int GameSpeed { get { return ReadInt32(0); } set { WriteInt32(0, value); } }
		public UInt32 Time { get { return ReadUInt32(4); } set { WriteUInt32(4, value); } }
		/// <summary>
		/// Any nonzero byte reads as true, while writing always stores exactly 1 or 0.
		/// </summary>
		public bool IsServer { get { return ReadByte(8) != 0; } set { WriteByte(8, value ? (byte) 1 : (byte) 0); } }
		public byte CdPresent { get { return ReadByte(9); } set { WriteByte(9, value); } }
		public byte WarVersion { get { return ReadByte(10); } set { WriteByte(10, value); } }
		public byte field_B { get { return ReadByte(11); } set { WriteByte(11, value); } }
		public ushort field_C { get { return ReadUInt16(12); } set { WriteUInt16(12, value); } }
		public ushort field_E { get { return ReadUInt16(14); } set { WriteUInt16(14, value); } }
		public ushort field_10 { get { return ReadUInt16(16); } set { WriteUInt16(16, value); } }
	}
}
