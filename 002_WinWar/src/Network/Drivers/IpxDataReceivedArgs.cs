using System;

namespace WinWar.Network.Drivers
{
    /// <summary>
    /// Event args for data received event.
    /// </summary>
    public class IpxDataReceivedArgs
    {
        /// <summary>
        /// Source and destination addresses of received packet.
        /// </summary>
        public s_IpxAddress Source = new s_IpxAddress(), Destination = new s_IpxAddress();

        /// <summary>
        /// Data of the IPX packet.
        /// </summary>
        public Byte[] Data;

        /// <summary>
        /// Indicates if other socket listeners must handle this event.
        /// </summary>
        public Boolean IsHandled;
    }
}
