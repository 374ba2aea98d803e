using WinWar.Core;

namespace WinWar.Network.Drivers
{
    /// <summary>
    /// IPX driver received data structure.
    /// </summary>
	class s_IpxReceivedData
	{
        public int field_4;

		public bool IsBusy;

		public byte[] field_1C = new byte[6];

        /// <summary>
        /// Warcraft port.
        /// </summary>
		public ushort WarcraftPort;

        /// <summary>
        /// IPX packet address instance.
        /// </summary>
		public s_IpxAddress Address = new s_IpxAddress();

        /// <summary>
        /// Address the data was received from.
        /// </summary>
		public s_IpxAddress ReceiveAddressPtr;

		public ushort field_22;

        /// <summary>
        /// Received data node address.
        /// </summary>
		public byte[] ReceivedNode = new byte[6];

        /// <summary>
        /// Received data.
        /// </summary>
		public byte[] ReceivedData;

		public ushort field_24;

        /// <summary>
        /// Memory segment of the received data.
        /// </summary>
		public ushort MemorySegment;

        /// <summary>
        /// Received packet.
        /// </summary>
		public Packets.WarcraftPacket WarPacket = new Packets.WarcraftPacket();

        /// <summary>
        /// Packet size.
        /// </summary>
		public ushort PacketSize;

        /// <summary>
        /// Type of packet.
        /// </summary>
		public byte PacketType;

        /// <summary>
        /// Received packet type.
        /// </summary>
		public ushort ReceivedPacketType;

        /// <summary>
        /// Received packet size.
        /// </summary>
		public ushort ReceivedSize;
	}
}
