/*
 * Stub driver with the same procedure set as IpxDriver. Init and ping return false, sending does
 * nothing, and reading always returns 0 bytes. Close, purge and read only call helpers on Empty.
 */
using WinWar.Core;

namespace WinWar.Network.Drivers
{
    class ModemDriver : NetworkDriverBase
    {
        internal override void V_NET_CLOSE_CONNECTION()
        {
            Empty.sub_200E8();
        }

        internal override bool V_NET_INIT_DRIVER_PROC()
        {
            return false;
        }

        internal override bool V_NET_PING_PROC()
        {
            return false;
        }

        internal override void V_NET_PURGE_SOCKET_PROC()
        {
            Empty.sub_201C0();
        }

        internal override int V_NET_READ_DATA_PROC(Core.IIndexer<byte> data)
        {
            Empty.sub_201C0();
            return 0;
        }

        internal override void V_NET_SEND_DATA_PROC(byte[] data, int size)
        {
        }

        private void sub_1FE48()
        {
        }
        private void sub_1FE04()
        {
        }
        private void sub_1FB60()
        {
        }
    }
}
