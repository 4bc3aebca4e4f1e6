/*
 * Receives UDP datagrams by polling a socket on a timer and sends byte buffers to one configured
 * remote address and port. The constructor binds a UdpClient to the local port, then hooks and
 * starts a ThreadTimer. On each tick, if data is waiting, one datagram is read and handed to the
 * DataAvailable subscribers. IsActive reports the timer's state. Dispose stops the timer and
 * closes the socket, but only while the timer reports active; the finalizer also calls it.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    using System.Security.Permissions;
    using System.Net;
    using System.Net.Sockets;
    using ValnoLio.Frameworks.Commons.Delegates;

    public class SyncUdpClient:IUdpClient
    {
        private UdpClient udpClient;
        private Threading.Timer.ITimer timer = new Threading.Timer.ThreadTimer(1);
        /// <summary>
        /// Uses one number for both the local bind and the remote port; for example,
        /// SyncUdpClient(5000, ip) listens on 5000 and sends to ip:5000.
        /// </summary>
        public SyncUdpClient(int sharedPort, string ip)
            : this(sharedPort, sharedPort, ip)
        {

        }

        public SyncUdpClient(int localPort, int port, string ip)
        {
            LocalPort = localPort;
            Port = port;
            IP = ip;
            // The socket is bound once, here, so changing LocalPort later does not rebind it. If
            // the port is already in use, a SocketException escapes the constructor before the
            // timer starts.
            udpClient = new UdpClient(LocalPort);
            timer.Tick += new Threading.Timer.TickEventHandler(timer_Tick);
            // The timer starts only after the socket and the tick handler exist, so the first tick
            // always finds both ready.
            timer.Start();
        }

        ~SyncUdpClient()
        {
            Dispose();
        }
        private DataAvailableEventHandler<byte[]> dataAvailable;
        public event DataAvailableEventHandler<byte[]> DataAvailable
        {
            // Lock-free subscription: it reads the current delegate and builds the combined one.
            // It swaps that in only if no other thread changed the field meanwhile, and otherwise
            // retries.
            add
            {
                DataAvailableEventHandler<byte[]> oldHandler;
                DataAvailableEventHandler<byte[]> newHandler;

                do
                {
                    oldHandler = dataAvailable;
                    newHandler = (DataAvailableEventHandler<byte[]>)Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref dataAvailable, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                DataAvailableEventHandler<byte[]> oldHandler;
                DataAvailableEventHandler<byte[]> newHandler;

                do
                {
                    oldHandler = dataAvailable;
                    newHandler = (DataAvailableEventHandler<byte[]>)Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref dataAvailable, newHandler, oldHandler) != oldHandler);
            }
        }

        public bool IsActive
        {
            get
            {
                return timer.IsActive;
            }
        }
        private string ip;
        public string IP
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        private int port;
        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }
        private int localPort;
        public int LocalPort
        {
            get
            {
                return localPort;
            }
            set
            {
                localPort = value;
            }
        }
        public void Send(byte[] buffer)
        {
            // IP is parsed on every send, so it must be a literal IP address rather than a host
            // name; IPAddress.Parse throws FormatException otherwise. The datagram leaves from the
            // bound local port.
            udpClient.Send(buffer, buffer.Length, new IPEndPoint(IPAddress.Parse(IP), Port));
        }


        #region IDisposable 成员

        public void Dispose()
        {
            if (timer.IsActive)
            {
                timer.Abort();
                udpClient.Close();
            }
        }

        #endregion

        private void timer_Tick(object sender, Threading.Timer.TickEventEventArgs e)
        {
            // Only one datagram is read per tick, so when several are queued, the rest wait for
            // later ticks.
            if (udpClient.Available > 0)
            {
                // Receive overwrites this endpoint with the sender's address, which is then
                // dropped; subscribers get only the bytes.
                IPEndPoint iep = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = udpClient.Receive(ref iep);
                if (dataAvailable != null)
                    dataAvailable(this, new DataEventArgs<byte[]>(data));
                timer.Interval = 1;
            }
            else
            {
                timer.Interval = 1;
            }
        }
    }
}
