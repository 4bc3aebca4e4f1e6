/*
 * Wraps one TCP socket with a blocking connect and send, and a timer that polls the socket and
 * raises DataAvailable with whatever bytes have arrived. The client either creates and connects
 * its own IPv4 socket in Connect, or wraps a socket that is already connected and takes the remote
 * address and port from its endpoint text. Timer_Tick is driven by the timer's Tick. It watches
 * for a peer close, reads, and switches the timer interval between 0 while data flows and
 * ReceiveInterval while idle. Connect, Send and the socket-closing step of Disconnect all lock on
 * the instance, and Dispose, which the finalizer also calls, disconnects and aborts the timer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Utility;
using ValnoLio.Frameworks.Collections;
using ValnoLio.Frameworks.Threading.Timer;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// 同步TCP客户端
    /// </summary>
    public class SyncTcpClient : ITcpClient, IDisposable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SyncTcpClient()
        {
            // IP and Port stay unset here, so they must be assigned before Connect. Reading IP
            // before that fails because keyIPAddress is still null.
            this.timer.Tick += new TickEventHandler(Timer_Tick);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="port">端口号</param>
        public SyncTcpClient(string ip, int port)
        {
            this.IP = ip;
            this.Port = port;
            this.timer.Tick += new TickEventHandler(Timer_Tick);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="paramSocket"></param>
        public SyncTcpClient(Socket paramSocket, int paramSendBufferSize, int paramReceiveBufferSize, int paramReceiveInterval)
        {
            this.clientSocket = paramSocket;
            string[] endpoint = this.clientSocket.RemoteEndPoint.ToString().Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            this.IP = endpoint[0];
            this.Port = Convert.ToInt32(endpoint[1]);
            // The sizes are only stored here and reach the socket when Connect runs. The receive
            // timer also does not start until Connect is called.
            this.SendBufferSize = paramSendBufferSize;
            this.ReceiveBufferSize = paramReceiveBufferSize;
            this.ReceiveInterval = paramReceiveInterval;
            this.timer.Tick += new TickEventHandler(Timer_Tick);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~SyncTcpClient()
        {
            // Runs Dispose, so an unreferenced client still closes its socket and aborts its
            // timer.
            this.Dispose();
        }

        /// <summary>
        /// The default is 10240 bytes. Connect copies it to the socket, and Send uses it as the
        /// chunk size.
        /// </summary>
        private int sendBufferSize = 10 * 1024;
        /// <summary>
        /// 发送缓冲区大小
        /// </summary>
        public int SendBufferSize
        {
            get { return sendBufferSize; }
            set { sendBufferSize = value; }
        }

        private int receiveBufferSize = 10 * 1024;
        /// <summary>
        /// 接收缓冲区大小
        /// </summary>
        public int ReceiveBufferSize
        {
            get { return receiveBufferSize; }
            set { receiveBufferSize = value; }
        }

        /// <summary>
        /// The starting interval of 10 matches the default receiveInterval. Timer_Tick later lowers
        /// it to 0 while data is arriving and restores ReceiveInterval when idle.
        /// </summary>
        private ITimer timer = new AsyncTimer(10);
        private int receiveInterval = 10;
        /// <summary>
        /// 接收的间隔时间
        /// </summary>
        public int ReceiveInterval
        {
            get { return receiveInterval; }
            // Setting the interval also changes the running timer at once, and every idle tick
            // resets the timer to this value.
            set { receiveInterval = timer.Interval = value; }
        }

        private object tag;
        /// <summary>
        /// 附加对象
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private IPAddress keyIPAddress;
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP
        {
            // Throws if no address has been set yet, because keyIPAddress is then null.
            get { return keyIPAddress.ToString(); }
            set
            {
                // Null or empty text is rejected, and text that does not parse is reported with
                // the offending value.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        keyIPAddress = IPAddress.Parse(value);
                    }
                    catch (Exception ex)
                    {
                        throw new FrameworksException("非法的Ip地址：" + value, ex);
                    }
                }
                else
                    throw new FrameworksException("Ip地址不能为null");
            }
        }

        private int keyPort;
        /// <summary>
        /// 端口号
        /// </summary>
        public int Port
        {
            get { return keyPort; }
            set { keyPort = value; }
        }

        private bool connected;
        /// <summary>
        /// 连接状态
        /// </summary>
        public bool Connected
        {
            // The flag alone is not enough: the socket must exist and report itself connected. A
            // peer that vanished without closing can still read as connected until Timer_Tick
            // notices.
            get { return (connected && clientSocket != null && clientSocket.Connected); }
            private set { connected = value; }
        }

        private Socket clientSocket;

        /// <summary>
        /// 客户端空闲时间
        /// </summary>
        public long IdleTime
        {
            // Measured from the last freetime.Update, which runs after a successful Connect and
            // after each read that returned data.
            get { return this.freetime.GetTimeSpan(); }
        }

        /// <summary>
        /// 本地终结点
        /// </summary>
        public EndPoint LocalEndPoint
        {
            // Fails once Disconnect has set clientSocket to null.
            get { return this.clientSocket.LocalEndPoint; }
        }

        /// <summary>
        /// 客户端终结点
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get
            {
                if (keyIPAddress != null)
                {
                    return new IPEndPoint(keyIPAddress, Port);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// 连接的事件
        /// </summary>
        public event EventHandler ByConnecting;
        /// <summary>
        /// 连接完成的事件
        /// </summary>
        public event EventHandler OnConnected;
        /// <summary>
        /// 断开完成的事件
        /// </summary>
        public event EventHandler OnDisconnected;
        /// <summary>
        /// 发送完成的事件
        /// </summary>
        public event EventHandler OnSendEnd;

        /// <summary>
        /// 数据可用发生时
        /// </summary>
        public event DataAvailableEventHandler<byte[]> DataAvailable;

        /// <summary>
        /// 连接
        /// </summary>
        public void Connect()
        {
            // Locks on the instance. Because C# locks are reentrant, the Disconnect call in the
            // catch block can take the same lock again.
            lock (this)
            {
                if (!this.Connected)
                {
                    try
                    {
                        // Without a socket, which is the case at first or after Disconnect nulled
                        // it, a new IPv4 stream socket is created and connected. Otherwise the
                        // existing socket is reused and only connected if it is not already.
                        if (clientSocket == null)
                        {
                            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            clientSocket.SendBufferSize = this.sendBufferSize;
                            clientSocket.ReceiveBufferSize = this.receiveBufferSize;
                            // ByConnecting runs before the blocking connect and OnConnected after
                            // it. An exception from either handler counts as a failed connect and
                            // leads to Disconnect.
                            if (ByConnecting != null)
                                ByConnecting(this, new EventArgs());
                            clientSocket.Connect(new IPEndPoint(keyIPAddress, Port));
                            if (OnConnected != null) OnConnected(this, new EventArgs());
                            if (!this.timer.IsActive)
                                this.timer.Start();
                            // The flag is set only after the OnConnected handlers return, so
                            // Connected still reads false inside them.
                            this.connected = true;
                            this.freetime.Update();
                        }
                        else
                            if (!connected)
                            {
                                clientSocket.SendBufferSize = this.sendBufferSize;
                                clientSocket.ReceiveBufferSize = this.receiveBufferSize;
                                if (this.ByConnecting != null)
                                    ByConnecting(this, new EventArgs());
                                // A socket handed in by a server is already connected, so this
                                // branch just applies the buffer sizes, raises the events and
                                // starts the receive timer.
                                if (!clientSocket.Connected)
                                    clientSocket.Connect(new IPEndPoint(keyIPAddress, Port));
                                if (this.OnConnected != null)
                                    this.OnConnected(this, new EventArgs());
                                if (!this.timer.IsActive)
                                    this.timer.Start();
                                this.connected = true;
                                this.freetime.Update();
                            }
                    }
                    catch (Exception ex)
                    {
                        // Clearing the flag first keeps Disconnect from raising OnDisconnected for
                        // a connect that never succeeded.
                        this.connected = false;
                        Disconnect();
                        throw new FrameworksException("创建连接时：", ex);
                    }
                }
                else
                    return;
            }
        }

        /// <summary>
        /// 断开
        /// </summary>
        public void Disconnect()
        {
            // The socket is checked before the lock and again inside it, so two racing callers do
            // not both close it.
            if (clientSocket != null)
            {
                lock (this)
                {
                    if (clientSocket != null)
                    {
                        try
                        {
                            // Errors from Close are swallowed. When Close throws, clientSocket is
                            // left non-null.
                            clientSocket.Close();
                            clientSocket = null;
                        }
                        catch { }
                    }
                }
                // OnDisconnected fires only while the flag is set, so a later call after a
                // completed disconnect does not raise it again. If a handler throws, the flag
                // stays true and the exception is wrapped.
                if (connected)
                {
                    try
                    {
                        if (OnDisconnected != null)
                            OnDisconnected(this, new EventArgs());
                        this.connected = false;
                    }
                    catch (Exception ex)
                    {
                        throw new FrameworksException("激活断开事件时发生异常", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 将数据发送至远程端
        /// </summary>
        /// <param name="buffer">字节数组</param>
        public void Send(byte[] buffer)
        {
            // The lock spans all chunks of one call, so two Send calls on this instance cannot
            // interleave their chunks.
            lock (this)
            {
                try
                {
                    byte[] sendData = buffer;
                    // When not connected, Send does nothing and OnSendEnd is not raised.
                    if (this.Connected)
                    {
                        // For example, 25000 bytes with a SendBufferSize of 10240 go out as chunks
                        // of 10240, 10240 and 4520 bytes, in order.
                        if (sendData.Length > this.SendBufferSize)
                        {
                            //拆分数据包，根据sendbuffersize拆分
                            QueuePlus<byte[]> sendDatas = GetSuitablePackets(sendData, this.SendBufferSize);
                            while (sendDatas.Count > 0)
                            {
                                byte[] expacketData = sendDatas.Dequeue();
                                clientSocket.Send(expacketData, 0, expacketData.Length, SocketFlags.None);
                            }
                        }
                        else
                        {
                            clientSocket.Send(sendData, 0, sendData.Length, SocketFlags.None);
                        }
                        try
                        {
                            if (this.OnSendEnd != null)
                                this.OnSendEnd(this, new EventArgs());
                        }
                        catch (System.Exception ex)
                        {
                            // The wrapped handler exception is caught by the outer catch and
                            // wrapped a second time.
                            throw new FrameworksException("激活发送完成事件时，订阅事件的代码出错：",ex);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    throw new FrameworksException("发送数据时：",ex);
                }
            }
        }

        /// <summary>
        /// 释放所占用的资源
        /// </summary>
        public void Dispose()
        {
            // Closes the connection first, then stops the receive timer if it is running.
            this.Disconnect();
            if (this.timer.IsActive)
                this.timer.Abort();
        }

        #region 私有方法

        private Commons.Utility.Stopwatch freetime = new Commons.Utility.Stopwatch();

        /// <summary>
        /// 计时器Tick事件
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">TickEventEventArgs</param>
        private void Timer_Tick(object sender, TickEventEventArgs e)
        {
            if (clientSocket != null)
            {
                try
                {
                    // A zero-timeout read poll that succeeds while a one-byte peek returns 0 means
                    // the peer closed the connection. Disconnect then nulls clientSocket, which is
                    // why the next check tests for null again.
                    if ((Connected == true) && clientSocket.Poll(0, SelectMode.SelectRead) && clientSocket.Receive(new byte[1], SocketFlags.Peek) == 0)
                    {
                        Disconnect();
                    }
                    // With nothing to read, the normal polling interval is restored.
                    if (clientSocket == null || (clientSocket.Available) < 1)
                    {
                        timer.Interval = this.ReceiveInterval;
                        return;
                    }
                    // Reads exactly the bytes available at this moment, so message boundaries are
                    // not kept: one DataAvailable event may carry several sends, or only part of
                    // one.
                    byte[] buffer = new byte[clientSocket.Available];
                    clientSocket.Receive(buffer, buffer.Length, SocketFlags.None);
                    if (DataAvailable != null)
                        this.DataAvailable(this, new Frameworks.Commons.Delegates.DataEventArgs<byte[]>(buffer));
                    this.freetime.Update();
                    // An interval of 0 makes the next tick follow at once while data keeps coming.
                    // The first idle tick returns the interval to ReceiveInterval.
                    this.timer.Interval = 0;
                }
                catch (Exception ex)
                {
                    // Any read or poll failure other than a thread abort closes the connection.
                    if (!(ex is ThreadAbortException))
                    {
                        Disconnect();
                    }
                }
            }
            else
                timer.Interval = this.ReceiveInterval;
        }

        /// <summary>
        /// Splits a payload into chunks of at most paramSendBufferSize bytes, returned as a queue.
        /// A payload that fits is enqueued as the same array. For 25000 bytes and a size of 10240,
        /// the loop takes 10240 twice, leaving 4520 as the last chunk. For exactly 20480 bytes, the
        /// loop takes 10240 once and the remaining 10240 are enqueued after the loop.
        /// </summary>
        private QueuePlus<byte[]> GetSuitablePackets(byte[] paramPacket, int paramSendBufferSize)
        {
            QueuePlus<byte[]> list = new QueuePlus<byte[]>();
            //如果生成的待发送信息总字节小于最大的限制发送大小，则将待发送的信息直接加入到发送队列中
            if (paramPacket.Length <= paramSendBufferSize)
            {
                list.Enqueue(paramPacket);
            }
            else
            {
                //如果生成的待发送信息总字节大于最大的限制发送大小，则将待发送的信息按照最大的限制发送大小进行分割处理之后，依次加入到待发送队列中。
                QueuePlus<byte> temp = new QueuePlus<byte>();
                temp.EnqueueRange(paramPacket);
                while (temp.Count > paramSendBufferSize)
                {
                    list.Enqueue(temp.DequeueRangeToArray(paramSendBufferSize));
                }
                if (temp.Count > 0)
                    list.Enqueue(temp.DequeueRangeToArray(temp.Count));
            }

            return list;
        }
        #endregion
    }
}
