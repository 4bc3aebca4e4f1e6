/*
 * Tests the TCP server and client pairs, async and sync, plus the sync UDP client, all over
 * loopback. Exchange is shared by both TCP tests. It wires each event to a ManualResetEventSlim
 * and checks that connecting fails before the server opens. It then runs connect, a
 * client-to-server send, a server broadcast and a server-side removal, waiting on each flag for up
 * to Wait milliseconds. An optional callback runs after the removal with the server's session, for
 * checks specific to one implementation.
 */
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;
using ValnoLio.Frameworks;
using ValnoLio.Frameworks.Communications.Sockets;
using ValnoLio.Frameworks.Threading.Timer;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class SocketsTests
    {
        /// <summary>
        /// Upper bound in milliseconds for each event wait, so a lost event fails the test instead
        /// of hanging it.
        /// </summary>
        private const int Wait = 10000;

        /// <summary>
        /// Binding port 0 lets the OS pick a free port; the listener is stopped again so the server
        /// under test can bind that port.
        /// </summary>
        private static int FreeTcpPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>服务端未开时连接失败；开启后连接、双向收发、服务端移除客户端，两端都收到断开事件。</summary>
        private static void Exchange(ITcpServer server, ITcpClient client, System.Action<ITcpClient> afterRemoval = null)
        {
            // Filled by the OnClientConnected handler with the server-side session for this
            // connection; it stays null if no connection arrives, which the finally block checks.
            ITcpClient session = null;
            byte[] fromClient = null, fromServer = null;
            ManualResetEventSlim connected = new ManualResetEventSlim(), serverGot = new ManualResetEventSlim(), clientGot = new ManualResetEventSlim();
            ManualResetEventSlim removed = new ManualResetEventSlim(), clientClosed = new ManualResetEventSlim();
            server.OnClientConnected += (s, e) => { session = e.Client; connected.Set(); };
            server.OnClientDataAvailable += (s, e) => { fromClient = e.Data; serverGot.Set(); };
            server.OnClientDisconnected += (s, e) => removed.Set();
            client.DataAvailable += (s, e) => { fromServer = e.Data; clientGot.Set(); };
            client.OnDisconnected += (s, e) => clientClosed.Set();
            try
            {
                // The server is not open yet, so this Connect must throw FrameworksException; the
                // same client object is then reused for the real connection.
                Assert.Throws<FrameworksException>(() => client.Connect());
                server.Open();
                Stopwatch watch = Stopwatch.StartNew();
                client.Connect();
                Assert.True(client.Connected);
                // Connect must return within 2000 ms of Open, timed separately from the event
                // waits.
                Assert.True(watch.ElapsedMilliseconds < 2000, "connect took " + watch.ElapsedMilliseconds + " ms");
                Assert.True(connected.Wait(Wait), "connected");

                client.Send(new byte[] { 1, 2, 3 });
                Assert.True(serverGot.Wait(Wait), "serverGot");
                Assert.Equal(new byte[] { 1, 2, 3 }, fromClient);

                server.Broadcast(new byte[] { 4, 5 });
                Assert.True(clientGot.Wait(Wait), "clientGot");
                Assert.Equal(new byte[] { 4, 5 }, fromServer);

                server.RemoveClient(session.RemoteEndPoint.ToString());
                Assert.True(removed.Wait(Wait), "removed");
                Assert.Empty(server.Clients);
                Assert.True(clientClosed.Wait(Wait), "clientClosed");
                if (afterRemoval != null)
                    afterRemoval(session);
            }
            finally
            {
                // Client, session and server are disposed even after a failed assertion, so the
                // port and receive loops are released.
                client.Dispose();
                if (session != null)
                    session.Dispose();
                server.Dispose();
            }
        }

        [Fact]
        public void AsyncServerAndClientExchangeBytes()
        {
            // Server and client share one free loopback port.
            int port = FreeTcpPort();
            AsyncTcpServer server = new AsyncTcpServer("127.0.0.1", port);
            //已无该终结点的客户端时，按名称移除什么也不做
            Exchange(server, new AsyncTcpClient("127.0.0.1", port), session => server.RemoveClient(session.RemoteEndPoint.ToString()));
        }

        [Fact]
        public void SyncServerAndClientExchangeBytes()
        {
            int port = FreeTcpPort();
            SyncTcpClient client = new SyncTcpClient("127.0.0.1", port);
            // The test client gets a 20 ms receive interval; the last assertion checks that
            // Exchange leaves it unchanged.
            client.ReceiveInterval = 20;
            SyncTcpServer server = new SyncTcpServer("127.0.0.1", port);
            //被移除的会话收到过数据，断开后接收定时器回到接收间隔，不再以0间隔空转
            Exchange(server, client, session =>
            {
                // Gives the removed session's receive timer time to settle before its private
                // field is read.
                Thread.Sleep(200);
                // Reads SyncTcpClient's private "timer" field by name; the server-side session
                // must be back at the server's ClientReceiveInterval, not the client's 20 ms.
                ITimer timer = (ITimer)typeof(SyncTcpClient).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session);
                Assert.Equal(server.ClientReceiveInterval, timer.Interval);
            });
            Assert.Equal(20, client.ReceiveInterval);
        }

        [Fact]
        public void UdpClientReceivesDatagram()
        {
            // Two throwaway UdpClients on port 0 obtain two distinct free ports, then close so the
            // SyncUdpClients can use them.
            int portA, portB;
            using (UdpClient a = new UdpClient(0), b = new UdpClient(0))
            {
                portA = ((IPEndPoint)a.Client.LocalEndPoint).Port;
                portB = ((IPEndPoint)b.Client.LocalEndPoint).Port;
            }
            byte[] received = null;
            ManualResetEventSlim got = new ManualResetEventSlim();
            // The two clients get the same ports in swapped order, and the datagram sent by one
            // must reach the other's DataAvailable handler.
            using (SyncUdpClient sender = new SyncUdpClient(portA, portB, "127.0.0.1"))
            using (SyncUdpClient receiver = new SyncUdpClient(portB, portA, "127.0.0.1"))
            {
                receiver.DataAvailable += (s, e) => { received = e.Data; got.Set(); };
                sender.Send(new byte[] { 7, 8, 9 });
                Assert.True(got.Wait(Wait), "got");
                Assert.Equal(new byte[] { 7, 8, 9 }, received);
            }
        }
    }
}
