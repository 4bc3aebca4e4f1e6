/*
 * Listens on a TCP endpoint and keeps each accepted connection as an AsyncTcpClient session in the
 * Clients list. A ThreadTimer polls the listener: when a connection is pending it starts an
 * asynchronous accept and sets the interval to 0 to check again at once; otherwise it backs off to
 * 1 millisecond. AcceptClientCallback wraps the socket, enforces MaxListens, replaces any session
 * from the same remote endpoint, and wires the session's data and disconnect events to the
 * server's own events before calling Connect to start receiving. The code locks Clients around
 * each change, and Close stops polling, stops the listener and removes every session.
 */
using ValnoLio.Frameworks.Threading.Timer;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// 监听请求时激活
    /// </summary>
    /// <param name="sender">object 对象</param>
    /// <param name="e">TcpClientEventArgs对象</param>
    public delegate void OnClientEventHandler(object sender, TcpClientEventArgs e);

    /// <summary>
    /// 客户端数据达到时激活
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">TcpClientDataEventArgs对象</param>
    public delegate void OnClientDataEventHandler(object sender, TcpClientDataEventArgs e);

    /// <summary>
    /// Tcp异步通信服务端工具
    /// </summary>
    public class AsyncTcpServer : ITcpServer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AsyncTcpServer()
        {
            // The timer is created here but only started by Open. Timer_Tick then switches its
            // Interval between 0 and 1.
            acceptTimer = new ThreadTimer(0);
            acceptTimer.Interval = 0;
            acceptTimer.Tick += Timer_Tick;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">服务端监听IP地址</param>
        /// <param name="port">服务端监听端口</param>
        public AsyncTcpServer(string ip, int port)
            : this()
        {
            // This setter calls IPAddress.Parse without wrapping, so invalid text throws
            // FormatException from this constructor.
            IP = ip;
            Port = port;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="port">服务端监听端口</param>
        public AsyncTcpServer(int port)
            : this("0.0.0.0", port)
        {

        }
        //-----------------------------------------------------------------
        private IPAddress ip;                                       //服务端监听IP地址
        private int port;                                           //服务端监听端口
        private TcpListener listener;                               //监听者
        private ITimer acceptTimer;                               //监听定时器
        /// <summary>
        /// Shared by accept callbacks, disconnect handlers and callers through Clients. The code
        /// locks the list object itself, and the public property exposes the same list.
        /// </summary>
        private List<ITcpClient> clientCollection = new List<ITcpClient>();  //已接受的客户端会话集合
        private int clientReceiveBufferSize = 10240;                //客户端会话接收数据缓冲区大小
        private int clientSendBufferSize = 10240;                   //客户端会话发送数据缓冲区大小
        private int clientReceiveInterval = 10;                     //连接空闲时等待下次接收数据的时间间隔（毫秒）
        /// <summary>
        /// Backs MaxListens. A negative value means no limit, and 0 rejects every accepted
        /// connection.
        /// </summary>
        private int listenerCount = -1;

        /// <summary>
        /// 析构函数
        /// </summary>
        ~AsyncTcpServer()
        {
            Dispose();
        }
        //-----------------------------------------------------------------

        #region  ITcpServer 成员//-----------------------------------------------
        /// <summary>
        /// 准备监听时激活
        /// </summary>
        public event EventHandler ByListening;

        /// <summary>
        /// 监听已激活时激活
        /// </summary>
        public event EventHandler OnListened;

        /// <summary>
        /// 停止监听前激活
        /// </summary>
        public event EventHandler ByDoNotListening;

        /// <summary>
        /// 监听已停止时激活
        /// </summary>
        public event EventHandler OnDoNotListened;



        /// <summary>
        /// 监听请求
        /// </summary>
        public event OnClientEventHandler OnClientConnected;

        /// <summary>
        /// 请求处理完毕处理连接
        /// </summary>
        public event OnClientEventHandler OnClientDisconnected;

        /// <summary>
        /// 当客户端有数据到达时激活
        /// </summary>
        public event OnClientDataEventHandler OnClientDataAvailable;



        //---------------------------------------------------------------------
        /// <summary>
        /// 已经连接的客户端列表
        /// </summary>
        public List<ITcpClient> Clients
        {
            get { return clientCollection; }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 本机Ip地址
        /// </summary>
        public string IP
        {
            get
            {
                // Throws if no address was set, as after the parameterless constructor. Open reads
                // IP, so that failure surfaces there wrapped in FrameworksException.
                return ip.ToString();
            }
            set
            {
                ip = IPAddress.Parse(value);
            }
        }

        /// <summary>
        /// 服务端监听端口
        /// </summary>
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

        /// <summary>
        /// 监听请求扫描频率（当监听到请求时为0）毫秒
        /// </summary>
        public int ListenInterval
        {
            get
            {
                if (acceptTimer != null)
                {
                    // -1 shows that Dispose has released the timer.
                    return acceptTimer.Interval;
                }
                else
                    return -1;
            }
            set
            {
                // Errors from the timer are swallowed, so Timer_Tick can adjust the interval
                // without risk of throwing.
                try
                {
                    if (acceptTimer != null)
                    {
                        acceptTimer.Interval = value;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 客户端会话接收数据缓冲区大小
        /// </summary>
        public int ClientReceiveBufferSize
        {
            get
            {
                return clientReceiveBufferSize;
            }
            set
            {
                clientReceiveBufferSize = value;
            }
        }

        /// <summary>
        /// 客户端会话发送数据缓冲区大小
        /// </summary>
        public int ClientSendBufferSize
        {
            get
            {
                return clientSendBufferSize;
            }
            set
            {
                clientSendBufferSize = value;
            }
        }

        /// <summary>
        /// 连接空闲时等待下次接收数据的时间间隔（毫秒）
        /// </summary>
        public int ClientReceiveInterval
        {
            get
            {
                return clientReceiveInterval;
            }
            set
            {
                clientReceiveInterval = value;
            }
        }

        /// <summary>
        /// 正处于激活状态
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Requires a running timer and a created listener. Once Dispose nulls the timer,
                // this always returns false.
                return acceptTimer != null && acceptTimer.IsActive && listener != null;
            }
        }

        /// <summary>
        /// 接受最大监听请求数，如果小于0，则不限制，默认值-1
        /// </summary>
        public int MaxListens
        {
            get
            {
                return listenerCount;
            }
            set
            {
                listenerCount = value;
            }
        }
        //---------------------------------------------------------------------

        /// <summary>
        /// 根据远程节点名称获取连接的客户端
        /// </summary>
        /// <param name="remoteEndPointName">远程节点名称</param>
        /// <returns>具体的客户端</returns>
        public ITcpClient GetClient(string remoteEndPointName)
        {
            try
            {
                // Counted once without the lock as a fast path, then checked again inside it.
                if (Clients.Count > 0)
                {
                    lock (Clients)
                    {
                        if (Clients.Count > 0)
                        {
                            foreach (ITcpClient client in Clients)
                            {
                                // Matches on the address:port string of each session's
                                // RemoteEndPoint and returns the first match, or null as below.
                                if (client.RemoteEndPoint.ToString().Equals(remoteEndPointName))
                                    return client;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new FrameworksException("获取客户端时：", ex);
            }
            return null;
        }

        /// <summary>
        /// 移除指定的客户端
        /// </summary>
        /// <param name="paramClient">客户端对象</param>
        public void RemoveClient(ITcpClient paramClient)
        {
            try
            {
                // Disconnecting first can already remove the session through
                // TempClient_OnDisconnected, which is why membership is checked again below.
                paramClient.Disconnect();
                if (Clients.Contains(paramClient))
                {
                    lock (Clients)
                    {
                        if (Clients.Contains(paramClient))
                        {
                            Clients.Remove(paramClient);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new FrameworksException("移除指定客户端时：", ex);
            }
        }

        /// <summary>
        /// 移除指定的客户端
        /// </summary>
        /// <param name="remoteEndPointName">远程节点名称</param>
        public void RemoveClient(string remoteEndPointName)
        {
            ITcpClient client = GetClient(remoteEndPointName);
            if (client != null)
                RemoveClient(client);
        }



        /// <summary>
        /// 开始监听
        /// </summary>
        public void Open()
        {
            if (!IsActive)
            {
                try
                {
                    // Accepts only ports 1 to 65535. The IP getter throws on an unset address, and
                    // the catch below wraps that.
                    if (!string.IsNullOrEmpty(IP) && (Port >= 1 && Port <= 65535))
                    {
                        if (ByListening != null)
                            ByListening(this, new EventArgs());

                        listener = new TcpListener(ip, port);
                        listener.Start();

                        // Starts polling. Connections are taken only in Timer_Tick, never directly
                        // here.
                        acceptTimer.Start();

                        if (OnListened != null)
                            OnListened(this, new EventArgs());
                    }
                    else
                        throw new FrameworksException("IP地址或端口号无效!");
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("开始监听时：", ex);
                }
            }

        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Close()
        {
            if (IsActive)
            {
                if (ByDoNotListening != null)
                    ByDoNotListening(this, new EventArgs());

                try
                {
                    // Polling stops before the listener does, so no new accept begins on a stopped
                    // listener.
                    acceptTimer.Abort();

                    if (listener != null)
                    {
                        listener.Stop();
                        listener = null;
                    }

                    // Monitor locks are re-entrant, so RemoveClient and the disconnect handler can
                    // take this lock again on the same thread. Each pass removes Clients[0],
                    // through the handler or through RemoveClient.
                    lock (Clients)
                    {
                        while (Clients.Count > 0)
                        {
                            RemoveClient(Clients[0]);
                        }
                    }

                    if (OnDoNotListened != null)
                        OnDoNotListened(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("停止监听时：", ex);
                }
            }
        }



        /// <summary>
        /// 把指定的数据发送到所有已连接的客户端
        /// </summary>
        /// <param name="data">指定的数据</param>
        public void Broadcast(byte[] data)
        {
            if (Clients.Count > 0)
            {
                lock (Clients)
                {
                    if (Clients.Count > 0)
                    {
                        // Only sessions reporting Connected are sent to. A Send failure propagates
                        // out of Broadcast.
                        foreach (ITcpClient client in Clients)
                        {
                            if (client.Connected)
                                client.Send(data);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (IsActive)
                Close();

            // With the timer nulled, IsActive stays false and ListenInterval returns -1 from now
            // on.
            acceptTimer = null;
            listener = null;
        }


        //-----------------------------------------------------------------

        /// <summary>
        /// Timer使用的回调函数
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">TickEventEventArgs</param>
        private void Timer_Tick(object sender, TickEventEventArgs e)
        {
            try
            {
                // Ticks that arrive after Close return without touching the listener.
                if (!IsActive) return;

                // Pending does not block. With nothing waiting, the interval becomes 1 so polling
                // backs off.
                if (!listener.Pending())
                {
                    //如果没有等待连接就休息
                    ListenInterval = 1;
                    return;
                }
                listener.BeginAcceptSocket(new AsyncCallback(AcceptClientCallback), listener);
                // Interval 0 makes the next tick come at once, to check for more queued requests.
                ListenInterval = 0;
            }
            catch
            {
                // Any error, such as a listener stopped during a tick, also backs off to 1.
                ListenInterval = 1;
            }
        }
        //-----------------------------------------------------------------

        /// <summary>
        /// 接受客户端连接回调函数
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void AcceptClientCallback(IAsyncResult ar)
        {
            TcpListener tempTcpListener = null;
            ITcpClient tempClient = null;
            try
            {
                tempTcpListener = (TcpListener)ar.AsyncState;
                // The session adopts the accepted socket with the server's client buffer sizes, so
                // Connect below only starts receiving.
                tempClient = new AsyncTcpClient(tempTcpListener.EndAcceptSocket(ar), ClientSendBufferSize, ClientReceiveBufferSize, ClientReceiveInterval);
                lock (Clients)
                {
                    // With MaxListens 2 and two sessions, a third accepted socket is closed at
                    // once. Its flag is still false, so no disconnect or connect event fires.
                    if (MaxListens >= 0 && Clients.Count >= MaxListens)
                    {
                        tempClient.Dispose();
                        return;
                    }
                    // A new connection from the same address:port replaces the old session.
                    // RemoveClient re-enters the lock already held here.
                    var clients = Clients.Where(oldClient => oldClient.RemoteEndPoint.ToString() == tempClient.RemoteEndPoint.ToString());
                    if (clients != null && clients.Count() > 0)
                    {
                        RemoveClient(clients.First());
                    }
                    Clients.Add(tempClient);
                }
                // Handlers are attached after the session joins the list and before Connect, so
                // the first data and any disconnect are routed to the server.
                tempClient.DataAvailable += new DataAvailableEventHandler<byte[]>(TempClient_DataAvailable);
                tempClient.OnDisconnected += new EventHandler(TempClient_OnDisconnected);
                // Calling Connect on the adopted socket sets the flag, starts receiving and raises
                // the session's own OnConnected.
                tempClient.Connect();
                if (OnClientConnected != null)
                    OnClientConnected(this, new TcpClientEventArgs(tempClient));
            }
            catch
            {
                try
                {
                    // If the failure came from EndAcceptSocket, tempClient is null. The resulting
                    // exception is swallowed, and polling backs off.
                    RemoveClient(tempClient);
                }
                catch { }
                ListenInterval = 1;
            }
        }

        private void TempClient_OnDisconnected(object sender, EventArgs e)
        {
            ITcpClient client = sender as ITcpClient;
            if (client != null)
            {
                if (Clients.Contains(client))
                {
                    lock (Clients)
                    {
                        if (Clients.Contains(client))
                        {
                            // Removing a new delegate works because delegates compare by target
                            // and method. Only the data handler is detached; this handler stays
                            // attached.
                            client.DataAvailable -= new DataAvailableEventHandler<byte[]>(TempClient_DataAvailable);
                            Clients.Remove(client);
                            // Raised while the Clients lock is held.
                            if (OnClientDisconnected != null)
                                OnClientDisconnected(this, new TcpClientEventArgs(client));
                        }
                    }
                }
            }
        }

        private void TempClient_DataAvailable(object sender, DataEventArgs<byte[]> e)
        {
            if (OnClientDataAvailable != null)
                OnClientDataAvailable(this, new TcpClientDataEventArgs((ITcpClient)sender, e.Data));
        }
        #endregion
    }
    /// <summary>
    /// TcpClientEventArgs
    /// </summary>
    public class TcpClientEventArgs : EventArgs
    {
        /// <summary>
        /// The session the event is about, for example the one that connected or disconnected.
        /// </summary>
        private ITcpClient client;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="client">客户端</param>
        public TcpClientEventArgs(ITcpClient client)
        {
            Client = client;
        }

        /// <summary>
        /// 客户端
        /// </summary>
        public ITcpClient Client { get { return client; } set { client = value; } }
    }
}
