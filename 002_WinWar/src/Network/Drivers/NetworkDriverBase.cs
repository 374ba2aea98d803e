/*
 * Frames raw transport reads and writes. Outgoing s_PacketDataExt buffers get a 16-bit XOR
 * checksum and a wire length before a subclass sends them. Incoming buffers are checked for length
 * and checksum and reported as Empty, Success or Fail. s_IpxAddress holds an IPX node, network and
 * socket.
 */
namespace WinWar.Network.Drivers
{
    using System;
    using WinWar.Core;
    using WinWar.Network.Packets;

    public abstract class NetworkDriverBase
    {
        /// <summary>
        /// Each send goes out 1 + word_52A7E times; SessionBase raises it by 3 around disconnect
        /// sends and lowers it again afterwards.
        /// </summary>
        internal int word_52A7E;

        /// <summary>
        /// A length mismatch (-1) or a checksum mismatch yields Fail, and also resets the inner
        /// PacketFlags to Empty.
        /// </summary>
        internal DataReadResult w_Net_ReadWithCRC(s_PacketDataExt packet)
        {
            int result = this.w_Driver_ReadData(packet);
            if (result == 0)
            {
                return DataReadResult.Empty;
            }

            if (result != -1 && packet.CRC == this.w_Net_CalculateCrc(packet.PacketData, packet.PacketData.PacketSize))
            {
                return DataReadResult.Success;
            }

            packet.PacketData.PacketFlags = PacketFlagsEnum.Empty;

            return DataReadResult.Fail;
        }

        /// <summary>
        /// The checksum covers PacketData over its own PacketSize; size, the whole wire length,
        /// goes into the outer header and to the driver.
        /// </summary>
        internal void w_Net_SendWithCRC(s_PacketDataExt packet, ushort size)
        {
            packet.CRC = this.w_Net_CalculateCrc(packet.PacketData, packet.PacketData.PacketSize);
            packet.PacketSize = size;
            this.w_Driver_SendData(packet, size);
        }

        internal void sub_20B70()
        {
            V_NET_CLOSE_CONNECTION();
        }

        /// <summary>
        /// XORs the first size bytes, folds bits 16 and up into the low half and keeps 16 bits;
        /// bytes 0x12 and 0x34 give 0x26.
        /// </summary>
        private ushort w_Net_CalculateCrc(s_PacketData3 data, int size)
        {
            uint result = 0;

            for (int i = 0; i < size; i++)
            {
                uint tmp = data.ReadByte(i);
                result ^= tmp;
            }

            uint tmp2 = result >> 16;
            result ^= tmp2;
            return (ushort)(result & 0xFFFF);
        }

        private void w_Driver_SendData(s_PacketDataExt data, int size)
        {
            this.V_NET_SEND_DATA_PROC(data.Body, size);
            for (int i = 0; i < this.word_52A7E; i++)
            {
                V_NET_SEND_DATA_PROC(data.Body, size);
            }
        }

        /// <summary>
        /// Returns 0 when nothing was read, -1 when a nonzero byte count differs from the outer
        /// PacketSize the read left at offset 2, and otherwise the count.
        /// </summary>
        private int w_Driver_ReadData(s_PacketDataExt packet)
        {
            int result = V_NET_READ_DATA_PROC(packet);

            if (result != 0)
            {
                if (packet.PacketSize != result)
                {
                    result = -1;
                }
            }

            return result;
        }

        internal abstract bool V_NET_INIT_DRIVER_PROC();
        internal abstract bool V_NET_PING_PROC();
        internal abstract void V_NET_CLOSE_CONNECTION();
        internal abstract int V_NET_READ_DATA_PROC(IIndexer<Byte> data);
        internal abstract void V_NET_SEND_DATA_PROC(Byte[] data, int size);
        internal abstract void V_NET_PURGE_SOCKET_PROC();
    }

    public class s_IpxAddress
    {
        public byte[] Node = new byte[6];

        public int Network;

        public ushort SocketNumber;

        /// <summary>
        /// Builds a new instance on every access, with network 0, six zero node bytes and socket 2.
        /// </summary>
        public static s_IpxAddress Empty
        {
            get
            {
                s_IpxAddress addr = new s_IpxAddress();
                addr.Network = 0;
                addr.Node = new byte[6];
                addr.SocketNumber = 2;
                return addr;
            }
        }

        public void AssignNode(s_IpxAddress address)
    	{
    		for (int i = 0; i < 6; i++) { Node[i] = address.Node[i]; }
    	}

    	/// <summary>
    	/// Reads six entries from node, so it must hold at least six.
    	/// </summary>
    	public bool CompareNode(byte[] node)
    	{
    		for (int i = 0; i < 6; i++)
    		{
    			if (Node[i] != node[i])
    			{
    				return false;
    			}
    		}
    		return true;
    	}
    }
}
