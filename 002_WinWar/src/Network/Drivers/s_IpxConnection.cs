using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WinWar.Network.Packets;

namespace WinWar.Network.Drivers
{
    /// <summary>
    /// IPX over UDP: carries IPX packets inside UDP datagrams to an IPX tunnelling server, which
    /// gives this node its address and passes the packets on. A packet is the 30-byte IPX header
    /// (big-endian fields) and its data; the server's answer to a registration (a header sent to
    /// socket 2 with no node) carries this node's address as its destination.
    /// </summary>
    public class s_IpxConnection
    {
        private const ushort REGISTRATION_SOCKET = 2;

        public s_IpxAddress SourceAddress = new s_IpxAddress();
        public s_IpxAddress DestinationAddress = new s_IpxAddress();
        public IPAddress DestinationIpAddress;
        public int DestinationPort = 213;
        public int SourcePort;
        public uint SendPacketNumber;
        public ushort WarcraftPort;
        public byte WarPacketType;

        public event EventHandler<IpxDataReceivedArgs> OnDataReceived;

        private UdpClient _udp;
        private readonly ManualResetEventSlim _registered = new ManualResetEventSlim();

        /// <summary>
        /// Opens a UDP port on this machine, starts taking packets, and registers with the server.
        /// </summary>
        public void Open()
        {
            _udp?.Close();
            _registered.Reset();
            _udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            SourcePort = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            var receiver = new Thread(w_Receive) { IsBackground = true };
            receiver.Start(_udp);
            var registration = new IpxHeader();
            registration.CheckSum = -1;
            registration.PacketSize = 30;
            registration.DestSocket = REGISTRATION_SOCKET;
            registration.SrcSocket = REGISTRATION_SOCKET;
            _udp.Send(registration.Body, 30, new IPEndPoint(DestinationIpAddress ?? IPAddress.Loopback, DestinationPort));
        }

        /// <summary>
        /// Waits, up to five seconds, for the server to give this node its address.
        /// </summary>
        public void w_Ipx_GET_INTERNETWORK_ADDRESS()
        {
            _registered.Wait(5000);
        }

        public void w_Ipx_RELINQUISH_CONTROL()
        {
            Thread.Sleep(1);
        }

        /// <summary>
        /// Sends one IPX packet of the type to the destination node, on the game's socket, through
        /// the server (or, once a session has set it, straight to the other side); a destination
        /// with no node goes to all.
        /// </summary>
        public void Send(byte[] data, s_IpxAddress destination, byte packetType)
        {
            var packet = new byte[30 + data.Length];
            var header = new IpxHeader();
            header.CheckSum = -1;
            header.PacketSize = (ushort)packet.Length;
            header.Type = packetType;
            header.DestNetwork = destination.Network;
            // No node (the drivers' empty address) is the IPX broadcast node, all 0xFF.
            bool broadcast = Array.TrueForAll(destination.Node, b => b == 0);
            for (int i = 0; i < 6; i++)
            {
                header.Body[10 + i] = broadcast ? (byte)0xFF : destination.Node[i];
            }
            header.DestSocket = WarcraftPort;
            header.SrcNetwork = SourceAddress.Network;
            SourceAddress.Node.CopyTo(header.Body, 22);
            header.SrcSocket = WarcraftPort;
            header.Body.CopyTo(packet, 0);
            data.CopyTo(packet, 30);
            _udp.Send(packet, packet.Length, new IPEndPoint(DestinationIpAddress ?? IPAddress.Loopback, DestinationPort));
        }

        private void w_Receive(object state)
        {
            var udp = (UdpClient)state;
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] datagram;
                try
                {
                    datagram = udp.Receive(ref from);
                }
                catch (Exception)
                {
                    return;
                }
                if (datagram.Length < 30)
                {
                    continue;
                }
                var header = new IpxHeader();
                Array.Copy(datagram, header.Body, 30);
                if (!_registered.IsSet && header.DestSocket == REGISTRATION_SOCKET)
                {
                    Array.Copy(datagram, 10, SourceAddress.Node, 0, 6);
                    SourceAddress.Network = header.DestNetwork;
                    _registered.Set();
                    continue;
                }
                var args = new IpxDataReceivedArgs();
                args.Destination.Network = header.DestNetwork;
                Array.Copy(datagram, 10, args.Destination.Node, 0, 6);
                args.Destination.SocketNumber = header.DestSocket;
                args.Source.Network = header.SrcNetwork;
                Array.Copy(datagram, 22, args.Source.Node, 0, 6);
                args.Source.SocketNumber = header.SrcSocket;
                args.Data = new byte[datagram.Length - 30];
                Array.Copy(datagram, 30, args.Data, 0, args.Data.Length);
                OnDataReceived?.Invoke(this, args);
            }
        }
    }
}
