using System;
using System.Net;

namespace WinWar.Network.Drivers
{
    /// <summary>
    /// IPX over UDP: carries IPX packets inside UDP datagrams to an IPX tunnelling server, which
    /// gives this node its address and passes the packets on.
    /// </summary>
    public class s_IpxConnection
    {
        public s_IpxAddress SourceAddress = new s_IpxAddress();
        public s_IpxAddress DestinationAddress = new s_IpxAddress();
        public IPAddress DestinationIpAddress;
        public int DestinationPort = 213;
        public int SourcePort;
        public uint SendPacketNumber;
        public ushort WarcraftPort;
        public byte WarPacketType;

        public event EventHandler<IpxDataReceivedArgs> OnDataReceived;

        public void Open()
        {
            throw new NotImplementedException();
        }

        public void w_Ipx_GET_INTERNETWORK_ADDRESS()
        {
            throw new NotImplementedException();
        }

        public void w_Ipx_RELINQUISH_CONTROL()
        {
            throw new NotImplementedException();
        }

        public void Send(byte[] data, s_IpxAddress destination, byte packetType)
        {
            throw new NotImplementedException();
        }
    }
}
