using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.MainMenu.Pages;
using WinWar.Network;
using WinWar.Network.Drivers;
using Xunit;

namespace WinWar.Tests
{
    public class IpxTests
    {
        /// <summary>
        /// The IPX server's port on this machine, as .ci/run starts it.
        /// </summary>
        private const int ServerPort = 2130;

        /// <summary>
        /// A connection to the IPX server on this machine (started by .ci/run),
        /// registered, keeping what reaches it.
        /// </summary>
        private static s_IpxConnection Connect(BlockingCollection<IpxDataReceivedArgs> received)
        {
            var connection = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback, DestinationPort = ServerPort, WarcraftPort = 0x4000 };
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
    
        /// <summary>
        /// Two sessions of a loaded game through the IPX server (or again the two given), started
        /// as the connection page starts them, then one round of the linked menus' events each
        /// (which also sends again what the other side asks for).
        /// </summary>
        private static NetworkSession[] StartTwoSessions(NetworkSession[] sessions = null)
        {
            LevelTests.LoadCampaignLevel(0);
            // Both games share this process's screen here, so it draws nothing while they look
            // for each other.
            foreach (var layer in WinWar.Core.VideoSystem.VideoProc.V_VIDEOLAYERS)
            {
                layer.Active_old = 0;
                layer.SizeX = layer.SizeY = 0;
            }
            WinWar.Core.VideoSystem.VideoProc.w_ProcessScreenImages();
            MainMenuControlNetType.V_MULTIPLAYER_TYPE = NetTypesEnum.Network;
            sessions ??= new[] { new NetworkSession(EventProc.Instance), new NetworkSession(EventProc.Instance) };
            foreach (NetworkSession session in sessions)
            {
                session.Connection.DestinationIpAddress = IPAddress.Loopback;
                session.Connection.DestinationPort = ServerPort;
                Assert.True(session.w_Session_InitDriver());
            }
            // Both sides start as servers in the node page; a tie is broken by the clock's second,
            // so the test lets the second one join.
            sessions[1].V_SESSION_IS_SERVER = false;
            Task<bool>[] started = sessions.Select(session => Task.Run(() =>
            {
                var sysEvent = new s_SysEvent();
                return session.w_Session_Start() && !SyncEvent(session, ref sysEvent);
            })).ToArray();
            Assert.True(Task.WaitAll(started, 30000));
            Assert.All(started, start => Assert.True(start.Result));
            return sessions;
        }

        private static bool SyncEvent(NetworkSession session, ref s_SysEvent sysEvent)
        {
            return session.V_SESSION_IS_SERVER ? session.w_SyncEventServer(ref sysEvent) : session.w_SyncEventClient(ref sysEvent);
        }

        [Fact]
        public void TwoSessionsFindEachOtherAndAgreeOnTheGameInfo()
        {
            NetworkSession[] sessions = StartTwoSessions();

            // The client takes the server's time, which seeds both games.
            Assert.True(sessions[0].V_SESSION_IS_SERVER);
            Assert.False(sessions[1].V_SESSION_IS_SERVER);
            Assert.Equal(sessions[0].V_OPPONENT_GAME_INFO.Time, sessions[1].V_OPPONENT_GAME_INFO.Time);
            Assert.Equal(37, sessions[1].V_OPPONENT_GAME_INFO.WarVersion);
            foreach (NetworkSession session in sessions)
            {
                session.w_Net_CloseSession();
            }

            // Once closed, the same sessions find each other again for another game.
            StartTwoSessions(sessions);
            foreach (NetworkSession session in sessions)
            {
                session.w_Net_CloseSession();
            }
        }

        [Fact]
        public void TheControllingSidesEventAndAGameCommandReachTheOtherSide()
        {
            NetworkSession[] sessions = StartTwoSessions();

            // The rounds run one packet behind: now both sides take the server's first event.
            var events = new[] { new s_SysEvent(), new s_SysEvent() };
            Task<bool>[] rounds = new[] { 0, 1 }.Select(side => Task.Run(() => SyncEvent(sessions[side], ref events[side]))).ToArray();
            Assert.True(Task.WaitAll(rounds, 10000));
            Assert.All(rounds, round => Assert.True(round.Result));
            Assert.NotEqual(0, events[1].SenderId);
            Assert.Equal(new[] { events[0].SenderId, events[0].field_2, events[0].MouseX }, new[] { events[1].SenderId, events[1].field_2, events[1].MouseX });

            var order = new s_CommandPacket9 { Command = 9, UnitId = 5, X = 12, Y = 34 };
            sessions[0].w_SendInGamePacket(11, order);
            var arrived = new s_CommandPacket();
            // The server's second event comes first.
            Assert.Equal(0, sessions[1].w_GetGamePacket(true, arrived));
            Assert.Equal(1, sessions[1].w_GetGamePacket(true, arrived));
            var move = new s_CommandPacket9(arrived);
            Assert.Equal(new[] { 9, 5, 12, 34 }, new int[] { move.Command, move.UnitId, move.X, move.Y });
        }

        [Fact]
        public void ThePeerDriverTakesWholePacketsAndDropsTooLongOrCutShortOnes()
        {
            var a = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback, DestinationPort = ServerPort };
            var b = new s_IpxConnection { DestinationIpAddress = IPAddress.Loopback, DestinationPort = ServerPort };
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
