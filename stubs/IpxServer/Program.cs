// Stands in for an IPX tunnelling server (the kind DOSBox runs with IPXNET STARTSERVER; DOSBox
// is a program with a window): IPX packets come in UDP datagrams. A client registers with a bare header
// sent to socket 2 and gets back a header whose destination node is its address (its IP and
// port); every other packet goes to the client whose node it names, or to all the others when
// the node is all 0xFF or all 0. Usage: dotnet run --project stubs/IpxServer [PORT] (213 when
// none is given).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace IpxServer
{
    public static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 213;
            var udp = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            Console.WriteLine("IPX server on UDP port " + port);
            Relay(udp);
        }

        /// <summary>
        /// Passes the packets on until the socket is closed.
        /// </summary>
        public static void Relay(UdpClient udp)
        {
            var clients = new Dictionary<string, IPEndPoint>();
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] packet;
                try
                {
                    packet = udp.Receive(ref from);
                }
                catch (Exception)
                {
                    return;
                }
                if (packet.Length < 30)
                {
                    continue;
                }
                byte[] node = packet.Skip(10).Take(6).ToArray();
                int socket = packet[16] << 8 | packet[17];
                if (socket == 2 && packet.Skip(22).Take(6).All(b => b == 0))
                {
                    byte[] address = from.Address.MapToIPv4().GetAddressBytes().Concat(new[] { (byte)(from.Port >> 8), (byte)from.Port }).ToArray();
                    clients[Convert.ToHexString(address)] = new IPEndPoint(from.Address, from.Port);
                    var answer = (byte[])packet.Clone();
                    address.CopyTo(answer, 10);
                    udp.Send(answer, answer.Length, from);
                    continue;
                }
                if (node.All(b => b == 0xFF) || node.All(b => b == 0))
                {
                    foreach (var client in clients.Values.Where(c => !c.Equals(from)))
                    {
                        udp.Send(packet, packet.Length, client);
                    }
                }
                else if (clients.TryGetValue(Convert.ToHexString(node), out IPEndPoint client))
                {
                    udp.Send(packet, packet.Length, client);
                }
            }
        }
    }
}
