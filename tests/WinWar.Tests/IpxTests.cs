using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using WinWar.Core;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.Network.Drivers;
using WinWar.Network.Packets;
using Xunit;

namespace WinWar.Tests
{
    public class IpxTests
    {
        /// <summary>
        /// A connection to the IPX server on this machine (UDP port 213, started by .ci/run),
        /// registered, keeping what reaches it.
        /// </summary>
        private static s_IpxConnection Connect(BlockingCollection<IpxDataReceivedArgs> received)
        {
            var connection = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback, WarcraftPort = 0x4000 };
            connection.OnDataReceived += (sender, e) => received.Add(e);
            connection.Open();
            connection.w_Ipx_GET_INTERNETWORK_ADDRESS();
            return connection;
        }

        [Fact]
        public void TwoConnectionsReachEachOtherThroughTheServerByNodeAndByBroadcast()
        {
            var toA = new BlockingCollection<IpxDataReceivedArgs>();
            var toB = new BlockingCollection<IpxDataReceivedArgs>();
            s_IpxConnection a = Connect(toA);
            s_IpxConnection b = Connect(toB);
            Assert.False(a.SourceAddress.CompareNode(b.SourceAddress.Node));

            a.Send(new byte[] { 1, 2, 3 }, b.SourceAddress, 4);
            Assert.True(toB.TryTake(out IpxDataReceivedArgs direct, 2000));
            Assert.Equal(new byte[] { 1, 2, 3 }, direct.Data);
            Assert.True(a.SourceAddress.CompareNode(direct.Source.Node));
            Assert.Equal(0x4000, direct.Destination.SocketNumber);

            b.Send(new byte[] { 9 }, s_IpxAddress.Empty, 4);
            Assert.True(toA.TryTake(out IpxDataReceivedArgs broadcast, 2000));
            Assert.Equal(new byte[] { 9 }, broadcast.Data);
            Assert.False(toB.TryTake(out _, 200));
        }
    
        [Fact]
        public void TwoSessionsFindEachOtherAndAgreeOnTheGameInfo()
        {
            LevelTests.LoadCampaignLevel(0);
            MainMenuControlNetType.V_MULTIPLAYER_TYPE = NetTypesEnum.Network;
            var sessions = new[] { new NetworkSession(EventProc.Instance), new NetworkSession(EventProc.Instance) };
            foreach (NetworkSession session in sessions)
            {
                session.Connection.DestinationIpAddress = IPAddress.Loopback;
                Assert.True(session.w_Session_InitDriver());
            }

            // Both sides start as servers in the node page; a tie is broken by the clock's second,
            // so the test lets the second one join.
            sessions[1].V_SESSION_IS_SERVER = false;
            // Each side then reads the other's next packet, as the menus go on to do; meanwhile it
            // sends again what the other asks for.
            Task<bool>[] started = sessions.Select(session => Task.Run(() =>
            {
                var next = new s_PacketData3();
                return session.w_Session_Start() && !session.w_Session_GetPacket(true, ref next);
            })).ToArray();
            Assert.True(Task.WaitAll(started, 30000));
            Assert.All(started, start => Assert.True(start.Result));
            // The client takes the server's time, which seeds both games.
            Assert.True(sessions[0].V_SESSION_IS_SERVER);
            Assert.False(sessions[1].V_SESSION_IS_SERVER);
            Assert.Equal(sessions[0].V_OPPONENT_GAME_INFO.Time, sessions[1].V_OPPONENT_GAME_INFO.Time);
            Assert.Equal(37, sessions[1].V_OPPONENT_GAME_INFO.WarVersion);
            foreach (NetworkSession session in sessions)
            {
                session.w_Net_CloseSession();
            }
        }

        [Fact]
        public void ThePeerDriverTakesWholePacketsAndDropsTooLongOrCutShortOnes()
        {
            var a = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback };
            var b = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback };
            var driverA = new IpxDriver(a);
            var driverB = new IpxDriver(b);
            Assert.True(driverA.V_NET_INIT_DRIVER_PROC());
            Assert.True(driverB.V_NET_INIT_DRIVER_PROC());
            a.DestinationAddress.AssignNode(b.SourceAddress);
            var buffer = new WinWar.Core.WarStream(200);

            driverA.V_NET_SEND_DATA_PROC(new byte[] { 7, 8, 9 }, 3);
            Thread.Sleep(300);
            Assert.Equal(3, driverB.V_NET_READ_DATA_PROC(buffer));
            Assert.Equal(8, buffer.ReadByte(1));

            var whole = new WinWar.Network.Packets.WarcraftPacket { WarId = 6, WarType = 1, WarLength = 3 };
            var tooLong = new byte[whole.Body.Length + 1];
            whole.Body.CopyTo(tooLong, 0);
            a.Send(tooLong, b.SourceAddress, 4);
            var cut = new WinWar.Network.Packets.WarcraftPacket { WarId = 5, WarType = 1, WarLength = 50 };
            a.Send(cut.Body[..20], b.SourceAddress, 4);
            Thread.Sleep(300);
            Assert.Equal(0, driverB.V_NET_READ_DATA_PROC(buffer));
        }
    }
}
