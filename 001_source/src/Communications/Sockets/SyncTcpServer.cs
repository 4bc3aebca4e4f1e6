/*
 * Accepts TCP connections through a TcpListener that a timer polls, wraps each accepted socket in
 * a SyncTcpClient, and passes the clients' data and disconnects on as server events. Open starts
 * the listener and the timer. Timer_Tick starts an asynchronous accept when a connection is
 * pending, and AcceptClientCallback builds the client with the configured buffer sizes and
 * interval, applies MaxListens, and replaces any client with the same remote endpoint. It then
 * calls Connect, which starts that client's receive timer. The Clients list is the shared state,
 * and accept, lookup, removal and broadcast lock on it. Close aborts the timer, stops the listener
 * and removes every client, and Dispose calls Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Utility;
using ValnoLio.Frameworks.Threading.Timer;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// 同步TCP服务
    /// </summary>
    public class SyncTcpServer : ITcpServer, IDisposable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SyncTcpServer()
        {
            //以0间隔监听
            acceptTimer = new ThreadTimer(0);
            // Timer_Tick later switches this interval between 0 and 1, depending on whether a
            // connection was waiting.
            acceptTimer.Interval = 0;
            acceptTimer.Tick += new TickEventHandler(Timer_Tick);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">Ip地址</param>
        /// <param name="port">端口</param>
        public SyncTcpServer(string ip, int port)
            : this()
        {
            // The address text is parsed at once, so invalid text throws here rather than in Open.
            this.IP = ip;
            this.Port = port;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="port">端口</param>
        public SyncTcpServer(int port)
            : this("0.0.0.0", port)
        {
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~SyncTcpServer()
        {
            // Calls Dispose, which closes the listener and all clients if the server is still
            // listening.
            this.Dispose();
        }

        private IPAddress ip;

        /// <summary>
        /// IP地址
        /// </summary>
        public string IP
        {
            // Throws after the parameterless constructor until IP is set. Open catches that and
            // wraps it.
            get { return ip.ToString(); }
            set { ip = IPAddress.Parse(value); }
        }

        private int port;
        /// <summary>
        /// 端口号，一般为0-65535
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// 获取或设置监听客户端连接的间隔时间。
        /// </summary>
        public int ListenInterval
        {
            // Returns -1 once Dispose has cleared the timer.
            get
            {
                if (acceptTimer != null)
                {
                    return this.acceptTimer.Interval;
                }
                else
                    return -1;
            }
            set
            {
                // Errors from setting the interval are swallowed, because Timer_Tick and the
                // accept callback set it on every poll.
                try
                {
                    if (acceptTimer != null)
                        this.acceptTimer.Interval = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Clients returns this same list object, so outside code that changes it should lock on it
        /// as the methods here do.
        /// </summary>
        private List<ITcpClient> clientCollection = new List<ITcpClient>();

        /// <summary>
        /// 获取所有客户端集合
        /// </summary>
        public List<ITcpClient> Clients
        {
            get { return clientCollection; }
        }

        private int clientReceiveBufferSize = 10 * 1024;
        /// <summary>
        /// 客户端接收缓冲区大小
        /// </summary>
        public int ClientReceiveBufferSize
        {
            get { return clientReceiveBufferSize; }
            set { clientReceiveBufferSize = value; }
        }

        private int clientSendBufferSize = 10 * 1024;
        /// <summary>
        /// 客户端发送缓冲区大小
        /// </summary>
        public int ClientSendBufferSize
        {
            get { return clientSendBufferSize; }
            set { clientSendBufferSize = value; }
        }

        private int clientReceiveInterval = 10;
        /// <summary>
        /// 客户端数据接收间隔
        /// </summary>
        public int ClientReceiveInterval
        {
            get { return clientReceiveInterval; }
            set { clientReceiveInterval = value; }
        }

        /// <summary>
        /// 是否激活监听
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Close and Dispose clear the listener, so IsActive turns false after either of
                // them.
                return (acceptTimer != null && this.acceptTimer.IsActive && listener != null);
            }
        }

        /// <summary>
        /// The default of -1 means no limit, and 0 refuses every connection. With MaxListens at 2
        /// and two clients held, a third accepted socket is closed at once.
        /// </summary>
        private int listenerCount = -1;
        /// <summary>
        /// 最大允许连接数
        /// </summary>
        public int MaxListens
        {
            get { return listenerCount; }
            set { listenerCount = value; }
        }

        /// <summary>
        /// 事件：监听客户端是
        /// </summary>
        public event EventHandler ByListening;

        /// <summary>
        /// 事件：监听客户端完成
        /// </summary>
        public event EventHandler OnListened;

        /// <summary>
        /// 事件：停止监听客户端是
        /// </summary>
        public event EventHandler ByDoNotListening;

        /// <summary>
        /// 事件：停止监听客户端完成
        /// </summary>
        public event EventHandler OnDoNotListened;

        /// <summary>
        /// 客户端连接事件
        /// </summary>
        public event OnClientEventHandler OnClientConnected;

        /// <summary>
        /// 客户端断开事件
        /// </summary>
        public event OnClientEventHandler OnClientDisconnected;

        /// <summary>
        /// 客户端数据接收事件
        /// </summary>
        public event OnClientDataEventHandler OnClientDataAvailable;

        /// <summary>
        /// 根据远程终结点名字获取客户端
        /// </summary>
        /// <param name="remoteEndPointName">客户端终结点名字</param>
        /// <returns>TCP客户端</returns>
        public ITcpClient GetClient(string remoteEndPointName)
        {
            try
            {
                if (this.Clients.Count > 0)
                {
                    lock (this.Clients)
                    {
                        if (this.Clients.Count > 0)
                        {
                            foreach (var item in this.Clients)
                            {
                                if (item.RemoteEndPoint.ToString().Equals(remoteEndPointName))
                                    return item;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new FrameworksException("获取客户端时：", ex);
            }
        }

        /// <summary>
        /// 从服务器监听的客户端中移除客户端
        /// </summary>
        /// <param name="paramClient">希望移除的客户端</param>
        public void RemoveClient(ITcpClient paramClient)
        {
            try
            {
                // Disconnecting raises the client's OnDisconnected, and TempClient_OnDisconnected
                // may already remove it from the list then. That is why the list is checked again
                // before Remove.
                paramClient.Disconnect();
                if (this.Clients.Contains(paramClient))
                {
                    lock (this.Clients)
                    {
                        if (this.Clients.Contains(paramClient))
                        {
                            this.Clients.Remove(paramClient);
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
        /// 从服务器监听的客户端中移除客户端
        /// </summary>
        /// <param name="remoteEndPointName">希望移除的客户端终结点名字</param>
        public void RemoveClient(string remoteEndPointName)
        {
            ITcpClient toRemove = this.GetClient(remoteEndPointName);
            if (toRemove != null)
                this.RemoveClient(toRemove);
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void Open()
        {
            if (!this.IsActive)
            {
                try
                {
                    // Port 0 and anything above 65535 are rejected, as is a missing address.
                    if (!string.IsNullOrEmpty(IP) && Port >= 1 && Port <= 65535)
                    {
                        //激活开始监听事件
                        if (this.ByListening != null)
                            this.ByListening(this, new EventArgs());
                        // A new listener is created on every Open, because Close discards the old
                        // one.
                        listener = new TcpListener(this.ip, this.port);
                        listener.Start();
                        this.acceptTimer.Start();   //启动监听
                        //激活完成监听事件
                        if (this.OnListened != null)
                            this.OnListened(this, new EventArgs());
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
        /// 暂停监听
        /// </summary>
        public void Close()
        {
            if (IsActive)
            {
                //激活开始关闭监听事件
                if (this.ByDoNotListening != null)
                    this.ByDoNotListening(this, new EventArgs());
                try
                {
                    // The timer is stopped before the listener so that no new accept starts on a
                    // stopped listener.
                    this.acceptTimer.Abort();
                    if (listener != null)
                    {
                        listener.Stop();
                        listener = null;
                    }
                    lock (this.Clients)
                    {
                        // Each pass removes the first client, either through the disconnect
                        // handler or through the Remove call, so the loop ends once the list is
                        // empty. Reentrant locking lets RemoveClient take the same lock again.
                        while (this.Clients.Count > 0)
                        {
                            this.RemoveClient(this.Clients[0]);
                        }
                    }
                    //激活关闭监听事件
                    if (this.OnDoNotListened != null)
                        this.OnDoNotListened(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("停止监听时：", ex);
                }
            }
        }

        /// <summary>
        /// 向全部客户端广播数据
        /// </summary>
        /// <param name="data">待广播的数据</param>
        public void Broadcast(byte[] data)
        {
            // A Send failure on one client propagates out and skips the clients after it in the
            // list.
            if (this.Clients.Count > 0)
            {
                lock (this.Clients)
                {
                    if (this.Clients.Count > 0)
                    {
                        foreach (ITcpClient client in this.Clients)
                        {
                            if (client.Connected)
                                client.Send(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 释放所占用的资源
        /// </summary>
        public void Dispose()
        {
            // Clearing the timer means a later Open fails, since it starts the cleared timer.
            if (IsActive)
                this.Close();
            acceptTimer = null;
            listener = null;
        }
        #region 私有方法

        private TcpListener listener;

        private ITimer acceptTimer;
        /// <summary>
        /// 计时器Tick事件
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">TickEventEventArgs</param>
        private void Timer_Tick(object sender, TickEventEventArgs e)
        {
            try
            {
                // Ticks that arrive after Close are ignored.
                if (!IsActive)
                    return;
                // With no connection waiting, the interval goes to 1 so the timer does not spin.
                // When one is waiting, the accept starts and the interval stays 0 so the next
                // check follows at once.
                if (!listener.Pending())
                {
                    this.ListenInterval = 1;
                    return;
                }
                listener.BeginAcceptSocket(new AsyncCallback(AcceptClientCallback), listener);
                this.ListenInterval = 0;
            }
            catch
            {
                // Any failure only slows polling to the 1 interval.
                this.ListenInterval = 1;
            }
        }

        /// <summary>
        /// 接受客户端的连接
        /// </summary>
        /// <param name="ar">异步操作状态</param>
        private void AcceptClientCallback(IAsyncResult ar)
        {
            // The listener is read from the AsyncState passed to BeginAcceptSocket in Timer_Tick.
            TcpListener listener = null;
            SyncTcpClient tempClient = null;
            try
            {
                listener = (TcpListener)ar.AsyncState;
                tempClient = new SyncTcpClient(listener.EndAcceptSocket(ar), this.ClientSendBufferSize, this.ClientReceiveBufferSize, this.ClientReceiveInterval);
                lock (this.Clients)
                {
                    // The limit is checked after the socket has been accepted, so a refused peer
                    // sees its connection open and then close. Dispose closes the socket without
                    // raising OnDisconnected, because the client was never connected.
                    if (this.MaxListens >= 0 && this.Clients.Count >= this.MaxListens)
                    {
                        tempClient.Dispose();
                        return;
                    }
                    // A new connection from the same address and port replaces the old client,
                    // which is disconnected and removed before the new one is added.
                    var oldClients = this.Clients.Where(oldClient => oldClient.RemoteEndPoint.ToString() == tempClient.RemoteEndPoint.ToString());
                    if (oldClients != null && oldClients.Count() > 0)
                    {
                        this.RemoveClient(oldClients.First());
                    }
                    this.Clients.Add(tempClient);
                }
                // Subscribing before Connect means no data is missed, because the client's receive
                // timer starts only inside Connect. Connect skips the socket connect, since the
                // accepted socket is already connected.
                tempClient.DataAvailable += new DataAvailableEventHandler<byte[]>(TempClient_DataAvailable);
                tempClient.OnDisconnected += new EventHandler(TempClient_OnDisconnected);
                tempClient.Connect();
                if (this.OnClientConnected != null)
                    this.OnClientConnected(this, new TcpClientEventArgs(tempClient));
            }
            catch
            {
                // On any failure, the half-built client is removed, with errors ignored, and
                // polling slows to the 1 interval.
                try
                {
                    this.RemoveClient(tempClient);
                }
                catch { }
                this.ListenInterval = 1;
            }
        }

        /// <summary>
        /// 客户端断开连接事件
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">System.EventArgs</param>
        private void TempClient_OnDisconnected(object sender, EventArgs e)
        {
            ITcpClient disconnectedClient = sender as ITcpClient;
            if (disconnectedClient != null)
            {
                if (this.Clients.Contains(disconnectedClient))
                {
                    lock (this.Clients)
                    {
                        if (this.Clients.Contains(disconnectedClient))
                        {
                            // Only the data handler is detached. OnClientDisconnected is raised
                            // while the Clients lock is held, and only for a client that was still
                            // in the list.
                            disconnectedClient.DataAvailable -= new DataAvailableEventHandler<byte[]>(TempClient_DataAvailable);
                            this.Clients.Remove(disconnectedClient);
                            if (OnClientDisconnected != null)
                                OnClientDisconnected(this, new TcpClientEventArgs(disconnectedClient));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 接收到客户端数据
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">DataEventArgs</param>
        private void TempClient_DataAvailable(object sender, DataEventArgs<byte[]> e)
        {
            // Passes the raising client and its received bytes on to the server's subscribers.
            if (this.OnClientDataAvailable != null)
                this.OnClientDataAvailable(this, new TcpClientDataEventArgs((ITcpClient)sender, e.Data));
        }
        #endregion
    }
}
