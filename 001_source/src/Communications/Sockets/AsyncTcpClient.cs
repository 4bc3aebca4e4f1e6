/*
 * Wraps a TCP socket as an event-driven client that connects, sends and receives asynchronously.
 * It is built either from an address and port, to dial out, or from a socket a server has already
 * accepted, in which case Connect only sets buffers and starts receiving. When dialing, Connect
 * blocks on an auto-reset wait handle until ConnectCallback finishes the asynchronous connect and
 * signals it. ReceiveCallback starts the next receive after each read and raises DataAvailable
 * with an exact-size copy of the bytes. Send splits payloads larger than SendBufferSize into
 * chunks, and connect, receive and send completions reset the stopwatch behind IdleTime.
 */
using ValnoLio.Frameworks.Collections;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Utility;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// Tcp异步通信客户端工具
    /// </summary>
    public class AsyncTcpClient : ITcpClient
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AsyncTcpClient()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">服务器Ip地址</param>
        /// <param name="port">服务器端口</param>
        public AsyncTcpClient(string ip, int port)
        {
            // The IP setter parses the text and throws FrameworksException for null, empty or
            // unparsable input, so a bad address fails here rather than at Connect.
            IP = ip;
            Port = port;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="paramSocket">客户端连接所利用的Socket</param>
        /// <param name="paramSendBufferSize">发送数据缓冲区大小</param>
        /// <param name="paramReceiveBufferSize">接收数据缓冲区大小</param>
        /// <param name="paramReceiveInterval">连接空闲时等待下次接收数据的时间间隔（毫秒）</param>
        public AsyncTcpClient(Socket paramSocket, int paramSendBufferSize, int paramReceiveBufferSize, int paramReceiveInterval)
        {
            // Adopts a socket that is already connected, as handed over by a listener accept. Its
            // remote endpoint supplies IP and Port, so the cast assumes an IP endpoint.
            clientSocket = paramSocket;
            IPEndPoint remoteEndPoint = (IPEndPoint)clientSocket.RemoteEndPoint;
            IP = remoteEndPoint.Address.ToString();
            Port = remoteEndPoint.Port;

            SendBufferSize = paramSendBufferSize;
            ReceiveBufferSize = paramReceiveBufferSize;
            ReceiveInterval = paramReceiveInterval;

            freetime.Update();
            // The flag stays false even though the socket is connected. Connect reads this pair
            // (flag false, socket connected) as the adopted case and skips dialing.
            connected = false;
        }

        /// <summary>
        /// 析构方法
        /// </summary>
        ~AsyncTcpClient()
        {
            // The finalizer goes through Dispose to Disconnect, so an unreferenced instance closes
            // its socket, and OnDisconnected can then run on the finalizer thread.
            Dispose();
        }

        private IPAddress keyIPAddress;                              //IP地址
        private int keyPort;                                         //端口号
        /// <summary>
        /// Set by Connect or ConnectCallback and cleared by Disconnect. The public Connected
        /// property also requires a live socket that reports itself connected.
        /// </summary>
        private bool connected;                                      //是否已连接
        private Socket clientSocket;                                 //客户端连接所利用的Socket
        /// <summary>
        /// Shared by every BeginReceive. ReceiveCallback copies the read bytes out before starting
        /// the next receive, so handlers never hold the reused array.
        /// </summary>
        private byte[] tempBuffer;                                   //执行数据接收时的临时缓冲区
        /// <summary>
        /// Auto-reset, so each Set from ConnectCallback releases one WaitOne in Connect and the
        /// handle returns to unsignalled.
        /// </summary>
        private EventWaitHandle mutex = new EventWaitHandle(false, EventResetMode.AutoReset); //连接回调完成时置位
        private int sendBufferSize = 10240;                          //发送数据缓冲区大小
        private int receiveBufferSize = 10240;                       //接收数据缓冲区大小
        private int receiveInterval = 10;                            //连接空闲时等待下次接收数据的时间间隔（毫秒）
        /// <summary>
        /// Reset by Update on connect, on each received chunk and on each send completion. IdleTime
        /// returns GetTimeSpan, the time since the last reset.
        /// </summary>
        private Commons.Utility.Stopwatch freetime = new Commons.Utility.Stopwatch();//连接的空闲时间        

        #region ITcpClient 成员//-------------------------------------------------------------------------------

        /// <summary>
        /// 当正在试图连接时激活
        /// </summary>
        public event EventHandler ByConnecting;

        /// <summary>
        /// 已连接到服务器后激活
        /// </summary>
        public event EventHandler OnConnected;

        /// <summary>
        /// 断开连接后激活
        /// </summary>
        public event EventHandler OnDisconnected;

        /// <summary>
        /// 数据发送完成后激活
        /// </summary>
        public event EventHandler OnSendEnd;

        /// <summary>
        /// 可以接收数据时激活
        /// </summary>
        public event DataAvailableEventHandler<byte[]> DataAvailable;



        /// <summary>
        /// 是否已连接，系统自动判断
        /// </summary>
        public bool Connected
        {
            get
            {
                // All three conditions must hold, so a socket that is closed, nulled by Disconnect
                // or reports not connected reads as disconnected even while the flag is still
                // true.
                return connected && clientSocket != null && clientSocket.Connected;
            }
            private set
            {
                connected = value;
            }
        }

        /// <summary>
        /// 远程服务器Ip地址
        /// </summary>
        public string IP
        {
            get
            {
                // Needs an address to have been set first. After the parameterless constructor
                // with no IP assigned, keyIPAddress is null here.
                return keyIPAddress.ToString();
            }
            set
            {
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

        /// <summary>
        /// 远程服务器端口
        /// </summary>
        public int Port
        {
            get
            {
                return keyPort;
            }
            set
            {
                keyPort = value;
            }
        }

        /// <summary>
        /// 连接的空闲时间
        /// </summary>
        public long IdleTime
        {
            get
            {
                return freetime.GetTimeSpan();
            }
        }

        /// <summary>
        /// 本地连接地址
        /// </summary>
        public EndPoint LocalEndPoint
        {
            get
            {
                // Dereferences clientSocket, which Disconnect sets to null, so this is only usable
                // while a socket exists.
                return clientSocket.LocalEndPoint;
            }
        }

        /// <summary>
        /// 远程连接地址
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get
            {
                if (keyIPAddress != null)
                {
                    // Built from the stored address rather than the socket, so it stays readable
                    // after Disconnect. The server compares its string form, address:port, to
                    // match sessions.
                    return new IPEndPoint(keyIPAddress, Port);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// 接收数据缓冲区大小
        /// </summary>
        public int ReceiveBufferSize
        {
            get
            {
                return receiveBufferSize;
            }
            set
            {
                receiveBufferSize = value;
            }
        }

        /// <summary>
        /// 发送数据缓冲区大小
        /// </summary>
        public int SendBufferSize
        {
            get
            {
                return sendBufferSize;
            }
            set
            {
                sendBufferSize = value;
            }
        }

        /// <summary>
        /// 连接空闲时等待下次接收数据的时间间隔（毫秒）
        /// </summary>
        public int ReceiveInterval
        {
            get
            {
                return receiveInterval;
            }
            set
            {
                receiveInterval = value;
            }
        }


        private Object tag;
        /// <summary>
        /// 备注信息
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// 创建与远程主机的连接
        /// </summary>
        public void Connect()
        {
            // Locking on the instance serialises Connect, Send and the socket teardown in
            // Disconnect for the same client.
            lock (this)
            {
                try
                {
                    // Makes repeated Connect calls do nothing while already connected.
                    if (Connected)
                        return;

                    // Creates a socket only when none exists, as on the first call or after
                    // Disconnect nulled it. An adopted socket is kept.
                    NewSocket();

                    if (ByConnecting != null)
                        ByConnecting(this, new EventArgs());

                    // The adopted server-side case: the socket is connected but the flag is false,
                    // so buffers are applied and receiving starts without dialing.
                    if (!connected && clientSocket != null && clientSocket.Connected)
                    {
                        clientSocket.SendBufferSize = SendBufferSize;
                        clientSocket.ReceiveBufferSize = ReceiveBufferSize;
                        tempBuffer = new byte[ReceiveBufferSize];

                        // Set before the first receive is started, so Connected already reads true
                        // when receive callbacks run.
                        connected = true;

                        clientSocket.BeginReceive(tempBuffer, 0, ReceiveBufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), clientSocket);

                        if (OnConnected != null)
                            OnConnected(this, new EventArgs());
                    }
                    else if (clientSocket != null && !clientSocket.Connected)
                    {
                        // The dial-out case. WaitOne blocks this thread, still holding the lock,
                        // until ConnectCallback calls Set, which it does on success and on failure
                        // alike.
                        clientSocket.BeginConnect(new IPEndPoint(keyIPAddress, Port), new AsyncCallback(ConnectCallback), clientSocket);
                        mutex.WaitOne();
                        if (OnConnected != null && Connected)
                            OnConnected(this, new EventArgs());

                        // ConnectCallback leaves the flag false when the connect fails. The socket
                        // is then closed and an exception thrown, which the catch below wraps once
                        // more.
                        if (!connected)
                        {
                            Disconnect();
                            throw new FrameworksException("创建连接时发生错误,连接未成功！");
                        }
                    }

                    freetime.Update();
                }
                catch (Exception ex)
                {
                    // Every failure in Connect, including the one thrown above, reaches the caller
                    // wrapped in FrameworksException.
                    throw new FrameworksException("创建连接过程中出错 ", ex);
                }
            }
        }

        private void NewSocket()
        {
            if (clientSocket == null)
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                clientSocket.SendBufferSize = SendBufferSize;
                clientSocket.ReceiveBufferSize = ReceiveBufferSize;
                // The receive buffer is allocated together with a new socket. The adopted path in
                // Connect allocates its own.
                tempBuffer = new byte[ReceiveBufferSize];
            }
        }

        /// <summary>
        /// 断开与远程主机的连接
        /// </summary>
        public void Disconnect()
        {
            // Checked once without the lock and again inside it, because a callback thread may
            // call Disconnect at the same time.
            if (clientSocket != null)
            {
                lock (this)
                {
                    if (clientSocket != null)
                    {
                        try
                        {
                            clientSocket.Close();
                            // Nulling the socket ends the receive loop, since ReceiveCallback
                            // returns at once when clientSocket is null, and lets a later Connect
                            // create a fresh socket.
                            clientSocket = null;
                        }
                        catch { }
                    }
                }
                // OnDisconnected fires at most once per established connection. A second call
                // finds the socket null, and a failed connect leaves the flag false.
                if (connected)
                {
                    try
                    {
                        if (OnDisconnected != null)
                            OnDisconnected(this, new EventArgs());
                        // Cleared only after the handlers return. If a handler throws, the flag
                        // stays true and the exception is wrapped.
                        connected = false;
                    }
                    catch (Exception ex)
                    {
                        throw new FrameworksException("激活断开事件时发生异常", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 向已连接的远程主机发送数据
        /// </summary>
        /// <param name="buffer">待发送数据</param>
        public void Send(byte[] buffer)
        {
            lock (this)
            {
                try
                {
                    // When not connected, Send does nothing and raises no error.
                    if (Connected)
                    {
                        byte[] source = buffer;
                        // With SendBufferSize 10240, a 25000-byte buffer becomes chunks of 10240,
                        // 10240 and 4520 bytes, each sent with its own BeginSend. A null buffer
                        // throws here and is handled by the catch.
                        if (source.Length > SendBufferSize)
                        {
                            QueuePlus<byte[]> sendPackets = GetSuitablePackets(source, SendBufferSize);
                            while (sendPackets.Count > 0)
                            {
                                byte[] temp = sendPackets.Dequeue();
                                clientSocket.BeginSend(temp, 0, temp.Length, SocketFlags.None, new AsyncCallback(SendCallback), clientSocket);
                            }
                        }
                        else
                        {
                            clientSocket.BeginSend(source, 0, source.Length, SocketFlags.None, new AsyncCallback(SendCallback), clientSocket);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any send failure closes the connection before the wrapped exception is
                    // rethrown.
                    Disconnect();
                    throw new FrameworksException("发送数据时：", ex);
                }
            }
        }

        /// <summary>
        /// 释放使用的资源
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }
        #endregion

        #region 回调函数集合与实现//----------------------------------------------------------------------------
        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // The socket passed as state to BeginConnect. EndConnect throws when the connect
                // failed, which leads to the catch.
                Socket s = (Socket)ar.AsyncState;
                if (s != null)
                {
                    s.EndConnect(ar);
                }

                if (s != null && s.Connected)
                {
                    // Starts the receive loop on the clientSocket field, with tempBuffer prepared
                    // by NewSocket.
                    clientSocket.BeginReceive(tempBuffer, 0, ReceiveBufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), clientSocket);
                    connected = true;
                }
                else
                {
                    Disconnect();
                }
            }
            catch (Exception)
            {
                connected = false;
            }
            // Runs on every path, including after an exception, so Connect's WaitOne is released
            // once this callback runs.
            mutex.Set();
        }

        /// <summary>
        /// 接收数据回调函数
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void ReceiveCallback(IAsyncResult ar)
        {
            // A null socket means Disconnect already ran, so the callback ends the loop without
            // calling EndReceive.
            if (clientSocket != null)
            {
                try
                {
                    int recSize = clientSocket.EndReceive(ar);
                    if (recSize > 0)
                    {
                        if (DataAvailable != null && tempBuffer != null)
                            DataAvailable(this, new DataEventArgs<byte[]>(TrimBuffer(tempBuffer, recSize)));
                        freetime.Update();

                        // Each completed read starts the next one, keeping a single receive
                        // pending for the life of the connection.
                        clientSocket.BeginReceive(tempBuffer, 0, ReceiveBufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), clientSocket);
                    }
                    else
                    {
                        // A zero-byte read is checked with a synchronous one-byte peek. Another
                        // zero is taken as the peer closing; otherwise the thread sleeps
                        // ReceiveInterval milliseconds and receives again.
                        if (clientSocket.Receive(new byte[1], SocketFlags.Peek) == 0)
                        {
                            Disconnect();
                        }
                        else
                        {
                            if (Connected)
                            {
                                Thread.Sleep(ReceiveInterval);
                                clientSocket.BeginReceive(tempBuffer, 0, ReceiveBufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), clientSocket);
                            }
                        }
                    }
                }
                catch
                {
                    // Any receive error ends the loop by disconnecting, which raises
                    // OnDisconnected if the flag was set.
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// 修剪缓冲区
        /// </summary>
        /// <param name="paramBuffer">待修剪的缓冲区</param>
        /// <param name="paramDataLength">数据长度</param>
        /// <returns></returns>
        private byte[] TrimBuffer(byte[] paramBuffer, int paramDataLength)
        {
            // Copies the first paramDataLength bytes into a new array of exactly that length.
            byte[] outputBuffer = new byte[paramDataLength];

            for (int count = 0; count < paramDataLength; count++)
            {
                outputBuffer[count] = paramBuffer[count];
            }

            return outputBuffer;
        }

        /// <summary>
        /// Splits into consecutive chunks of paramSendBufferSize with the remainder last. For 20480
        /// bytes and size 10240, the loop takes one chunk, stops at 10240 left, and the remainder
        /// becomes the second chunk.
        /// </summary>
        private QueuePlus<byte[]> GetSuitablePackets(byte[] paramPacket, int paramSendBufferSize)
        {
            QueuePlus<byte[]> resultPackets = new QueuePlus<byte[]>();
            if (paramPacket.Length <= paramSendBufferSize)
            {
                resultPackets.Enqueue(paramPacket);
            }
            else
            {
                // A local queue, separate from the tempBuffer field used for receiving.
                QueuePlus<byte> tempBuffer = new QueuePlus<byte>();
                tempBuffer.EnqueueRange(paramPacket);
                while (tempBuffer.Count > paramSendBufferSize)
                {
                    resultPackets.Enqueue(tempBuffer.DequeueRangeToArray(paramSendBufferSize));
                }
                if (tempBuffer.Count > 0)
                    resultPackets.Enqueue(tempBuffer.DequeueRangeToArray(tempBuffer.Count));
            }
            return resultPackets;
        }

        /// <summary>
        /// 发送数据回调函数
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void SendCallback(IAsyncResult ar)
        {
            // The clock is updated before EndSend, so a send that then fails still counts as
            // activity.
            freetime.Update();
            try
            {
                ((Socket)ar.AsyncState).EndSend(ar);
                // Raised once per BeginSend, so a payload that was split fires it once for each
                // chunk. Errors from EndSend or the handler are swallowed.
                if (OnSendEnd != null)
                    OnSendEnd(this, new EventArgs());
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
