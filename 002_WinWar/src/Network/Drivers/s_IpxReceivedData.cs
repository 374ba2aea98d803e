using WinWar.Core;

namespace WinWar.Network.Drivers
{
    /// <summary>
    /// IPX driver recieved data structure.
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
		public s_IpxAddress RecieveAddressPtr;

		public ushort field_22;

        /// <summary>
        /// Recieved data node address.
        /// </summary>
		public byte[] RecievedNode = new byte[6];

        /// <summary>
        /// Recieved data.
        /// </summary>
		public byte[] ReceivedData;

		public ushort field_24;

        /// <summary>
        /// Memory segment of the recieved data.
        /// </summary>
		public ushort MemorySegment;

        /// <summary>
        /// Recieved packet.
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
        /// Recieved packet size.
        /// </summary>
		public ushort RecievedSize;
	}
}
