/*
 * Carries game packets over an s_IpxConnection. The constructor subscribes OnDataReceived, which
 * parses each packet addressed to the game port into an s_IpxReceivedData and queues it in
 * V_IPX_RECEIVED_DATA under _locker. V_NET_READ_DATA_PROC removes one queued packet per call.
 * V_NET_SEND_DATA_PROC wraps bytes in a WarcraftPacket stamped with the next id and the current
 * WarPacketType. V_NET_PING_PROC combines the two to find a peer and fix the destination address.
 * V_NET_INIT_DRIVER_PROC sets the port and starting packet number and opens the connection.
 */
using System;
using WinWar.Core;
using WinWar.Core.VideoSystem;
using WinWar.Controls;

namespace WinWar.Network.Drivers
{
    class IpxDriver : NetworkDriverBase
    {
        private s_IpxConnection _connection;

        /// <summary>
        /// Written by the node selection page. V_NET_PING_PROC puts it into bytes 10 to 11 of its
        /// probe, so two sides match only when both chose the same number.
        /// </summary>
        internal static int V_NETWORK_NODE;
        /// <summary>
        /// 9 is only the initial capacity; the list grows as packets arrive until a read or purge
        /// removes them.
        /// </summary>
        private System.Collections.Generic.List<s_IpxReceivedData> V_IPX_RECEIVED_DATA = new System.Collections.Generic.List<s_IpxReceivedData>(9);
        private object _locker = new object();

        class s_InterruptData
        {
            public int Function;
            public int field_4;
            public int field_C;
        }

        public IpxDriver(s_IpxConnection connection)
        {
            this._connection = connection;
            // Packets raised before V_NET_INIT_DRIVER_PROC are dropped by its Clear.
            connection.OnDataReceived += OnDataReceived;
        }

        internal override bool V_NET_INIT_DRIVER_PROC()
        {
            V_IPX_RECEIVED_DATA.Clear();

            // Sends decrement before use, so the first packet after init carries id 0xFFFFFFFE,
            // the next 0xFFFFFFFD, and so on.
            _connection.SendPacketNumber = 0xffffffff;
            _connection.WarcraftPort = 0x4000;

            _connection.Open();
            _connection.w_Ipx_GET_INTERNETWORK_ADDRESS();

            return true;
        }

        private void OnDataReceived(object sender, IpxDataReceivedArgs e)
        {
            // Another listener already took this packet, so it is not queued twice.
            if (e.IsHandled)
                return;
            var packet = new s_IpxReceivedData();

            // Claimed before any checks, so other listeners skip it even when this handler then
            // drops it for the wrong port, excess size, truncation or its own node.
            e.IsHandled = true;
            // The sender node goes into ReceivedNode for the own-node test below and into
            // ReceiveAddressPtr, which V_NET_PING_PROC later uses as the destination.
            packet.ReceiveAddressPtr = new s_IpxAddress { Network = e.Source.Network, SocketNumber = e.Source.SocketNumber };
            for (int i = 0; i < 6; i++)
            {
                packet.ReceivedNode[i] = e.Source.Node[i];
                packet.ReceiveAddressPtr.Node[i] = e.Source.Node[i];
            }

            // Only packets to the game port are parsed; any other packet keeps ReceivedSize 0 and
            // fails the queue test below.
            if (e.Destination.SocketNumber == _connection.WarcraftPort)
            {
                // Data longer than the packet buffer is refused before copying, so Array.Copy
                // stays within Body.
                if (e.Data == null || e.Data.Length > packet.WarPacket.Body.Length)
                    return;
                Array.Copy(e.Data, packet.WarPacket.Body, e.Data.Length);
                // A declared length longer than the bytes that arrived means a truncated packet,
                // so it is dropped with ReceivedSize still 0.
                if (packet.WarPacket.WarLength > e.Data.Length)
                    return;
                // Only WarLength payload bytes are kept; for example, 40 arrived bytes declaring
                // WarLength 12 give a 12-byte ReceivedData.
                packet.ReceivedSize = packet.WarPacket.WarLength;
                packet.ReceivedPacketType = packet.WarPacket.WarType;
                packet.ReceivedData = new byte[packet.WarPacket.WarLength];
                for (int i = 0; i < packet.WarPacket.WarLength; i++)
                    packet.ReceivedData[i] = packet.WarPacket.WarData[i];
            }

            // Packets whose sender node equals _connection.SourceAddress, and packets with size 0,
            // are not queued.
            if (_connection.SourceAddress.CompareNode(packet.ReceivedNode) == false && packet.ReceivedSize != 0)
            {
                // Pairs with the locks in the read and purge procedures, which remove from the
                // same list.
                lock (_locker)
                {
                    V_IPX_RECEIVED_DATA.Add(packet);
                }
            }
        }

        internal override bool V_NET_PING_PROC()
        {
            // Probes go to the s_IpxAddress.Empty node while no peer is known.
            _connection.DestinationAddress.AssignNode(s_IpxAddress.Empty);
            byte[] data = new byte[12];
            // The 12-byte probe is the ten ASCII bytes of "WARCRAFT\0\0" followed by the node
            // number as a 16-bit value at bytes 10 to 11.
            System.Text.Encoding.ASCII.GetBytes("WARCRAFT\0\0").CopyTo(data, 0);
            BitConverter.GetBytes((short)V_NETWORK_NODE).CopyTo(data, 10);
            // V_NET_SEND_DATA_PROC stamps the current WarPacketType, so every probe from this loop
            // is type 10.
            _connection.WarPacketType = 10;
            var wPacket = new Packets.WarcraftPacket();
            s_IpxReceivedData received = null;

            while (true)
            {
                // With nothing queued it checks the abort keys, waits a second and sends another
                // probe; the loop continues until a matching packet arrives or a key aborts.
                if (V_NET_READ_DATA_PROC(wPacket.WarData, out received) == 0)
                {
                    if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.ESC] != 0 || KeyboardProc.V_KEY_PRESSED_STATES[0x2e] != 0)
                    {
                        // The dialog page shows V_MAIN_MENU_DIALOG_TEXT, so this text reaches the
                        // player.
                        MainMenuProc.V_MAIN_MENU_DIALOG_TEXT = "Connection aborted.";
                        return false;
                    }
                    System.Threading.Thread.Sleep(1000);
                    V_NET_SEND_DATA_PROC(data, 12);
                }
                else
                {
                    int bSame = 1;

                    // A packet counts only when its first 12 bytes equal the probe. A mismatch is
                    // discarded and the loop polls again without sending.
                    for (int i = 0; i < data.Length; i++)
                    {
                        if (wPacket.WarData[i] != data[i])
                        {
                            bSame = 0;
                            break;
                        }
                    }
                    if (bSame != 0)
                    {
                        break;
                    }
                }
                System.Threading.Thread.Sleep(0);
            }

            // received holds the matching packet from the last read, and its source becomes the
            // destination for all further sends.
            _connection.DestinationAddress.Network = received.ReceiveAddressPtr.Network;
            
            _connection.DestinationAddress.AssignNode(received.ReceiveAddressPtr);
            _connection.DestinationAddress.SocketNumber = received.ReceiveAddressPtr.SocketNumber;
            _connection.WarPacketType = 11;
            // Clears leftover queued packets, such as extra probes from the peer, so later reads
            // do not return them.
            V_NET_PURGE_SOCKET_PROC();
            // A peer's type-10 probe gets one type-11 reply, and a reply gets no answer. For
            // example, both sides probe; A matches B's probe and replies; B matches that reply and
            // sends nothing.
            if (received.ReceivedPacketType != 11)
            {
                V_NET_SEND_DATA_PROC(data, 12);
            }
            V_NET_PURGE_SOCKET_PROC();
            // Every packet sent after the handshake carries type 12.
            _connection.WarPacketType = 12;
            return true;
        }

        /// <summary>
        /// The closed driver lets go of the connection, whose next driver takes its packets.
        /// </summary>
        internal override void V_NET_CLOSE_CONNECTION()
        {
            var receivedData = V_IPX_RECEIVED_DATA;
            _connection.OnDataReceived -= OnDataReceived;
        }

        internal override int V_NET_READ_DATA_PROC(IIndexer<byte> data)
        {
            s_IpxReceivedData receivedData;
            return V_NET_READ_DATA_PROC(data, out receivedData);
        }

        private int V_NET_READ_DATA_PROC(IIndexer<byte> data, out s_IpxReceivedData receivedData)
        {
            uint maxId = 0;

            _connection.w_Ipx_RELINQUISH_CONTROL();
            receivedData = null;
            lock (_locker)
            {
                // Takes the highest WarId. With the count-down numbering of V_NET_SEND_DATA_PROC
                // that is the earliest packet sent; for example, ids 0xFFFFFFFD and 0xFFFFFFFE
                // yield 0xFFFFFFFE first.
                foreach (var item in V_IPX_RECEIVED_DATA)
                {
                    if (item.WarPacket.WarId >= maxId)
                    {
                        receivedData = item;
                        maxId = item.WarPacket.WarId;
                    }
                }
                if (receivedData != null)
                    V_IPX_RECEIVED_DATA.Remove(receivedData);
            }

            // A maxId still at 0 is treated as an empty queue, and data is not written.
            if (maxId == 0)
                return 0;
            // data must accept indices up to ReceivedSize - 1.
            for (int i = 0; i < receivedData.ReceivedSize; i++)
                data[i] = receivedData.ReceivedData[i];
            return receivedData.ReceivedSize;
        }

        internal override void V_NET_SEND_DATA_PROC(byte[] data, int size)
        {
            // Each send takes the next lower id, which is what lets the reader return packets in
            // send order by picking the highest id.
            _connection.SendPacketNumber--;
            var wPacket = new Packets.WarcraftPacket();
            wPacket.WarId = _connection.SendPacketNumber;
            wPacket.WarType = _connection.WarPacketType;
            // size is cast to 16 bits for the header, and both data and WarData must hold at least
            // size bytes for the copy below.
            wPacket.WarLength = (ushort)size;

            for (int i = 0; i < size; i++)
                wPacket.WarData[i] = data[i];

            _connection.Send(wPacket.Body, _connection.DestinationAddress, 0x04);
        }

        internal override void V_NET_PURGE_SOCKET_PROC()
        {
            lock (_locker)
            {
                // Drops every queued packet; V_NET_PING_PROC calls this before and after its
                // reply.
                V_IPX_RECEIVED_DATA.Clear();
            }
        }
    }
}
