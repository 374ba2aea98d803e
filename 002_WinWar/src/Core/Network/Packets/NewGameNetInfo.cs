/*
 * A 20-byte game-info packet that carries a network address in Address and a port as a 16-bit
 * value at body offset 18. It can fill Address with this machine's local IP and turn Address back
 * into an IPAddress.
 */
using System.Net;
using System.Net.Sockets;
using WinWar.Network.Packets;

namespace WinWar.Core.Network.Packets
{
    class NewGameNetInfo : s_GameNetInfo
    {
        private WarArray<byte> _address;

        public NewGameNetInfo()
            :base(20)
        {
            _address = new WarArray<byte>(_body, 12);
        }

        public WarArray<byte> Address
        {
            get
            {
                return _address;
            }
        }

        public ushort Port
        {
            get { return ReadUInt16(18); }
            set { WriteUInt16(18, value); }
        }

        public void GetLocalAddress()
        {
            var myIP = getLocalIP();
            var array = myIP.GetAddressBytes();

            for (int i = 0; i < array.Length; i++)
                Address[i] = array[i];
        }

        public IPAddress GetDestinationAddress()
        {
            byte[] array;
            // When Address[4] and Address[5] are both zero, only the first four bytes form the
            // address.
            if (Address[4] == 0 && Address[5] == 0)
                array = new byte[4];
            else
                array = new byte[6];

            for(int i = 0; i < array.Length; i++)
                array[i] = Address[i];

            return new IPAddress(array);
        }

        private IPAddress getLocalIP()
        {
            // Connecting a UDP socket sends nothing, but it makes the system choose the local
            // interface for that route, and LocalEndPoint then reports that interface's address.
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
            {
                socket.Connect("8.8.8.8", 65530);
                return (socket.LocalEndPoint as IPEndPoint).Address;
            }
        }
    }
}
