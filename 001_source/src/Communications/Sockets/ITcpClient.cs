using System;
using System.Net;
using ValnoLio.Frameworks.Commons.Delegates;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// Tcp通信客户端接口
    /// </summary>
    public interface ITcpClient : IDisposable
    {
        /// <summary>
        /// 当正在试图连接时激活
        /// </summary>
        event EventHandler ByConnecting;

        /// <summary>
        /// 已连接到服务器后激活
        /// </summary>
        event EventHandler OnConnected;

        /// <summary>
        /// 断开连接后激活
        /// </summary>
        event EventHandler OnDisconnected;

        /// <summary>
        /// 数据发送完成后激活
        /// </summary>
        event EventHandler OnSendEnd;

        /// <summary>
        /// 可以接收数据时激活
        /// </summary>
        event DataAvailableEventHandler<byte[]> DataAvailable;

        /// <summary>
        /// 是否已连接
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// 远程服务器Ip地址
        /// </summary>
        string IP { get; set; }

        /// <summary>
        /// 远程服务器端口
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// 连接的空闲时间
        /// </summary>
        long IdleTime { get; }

        /// <summary>
        /// 本地连接地址
        /// </summary>
        EndPoint LocalEndPoint { get; }

        /// <summary>
        /// 远程连接地址
        /// </summary>
        EndPoint RemoteEndPoint { get; }

        /// <summary>
        /// 接收数据缓冲区大小
        /// </summary>
        int ReceiveBufferSize { get; set; }

        /// <summary>
        /// 发送数据缓冲区大小
        /// </summary>
        int SendBufferSize { get; set; }

        /// <summary>
        /// 连接空闲时等待下次接收数据的时间间隔（毫秒）
        /// </summary>
        int ReceiveInterval { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// 创建与远程主机的连接
        /// </summary>
        void Connect();

        /// <summary>
        /// 断开与远程主机的连接
        /// </summary>
        void Disconnect();

        /// <summary>
        /// 向已连接的远程主机发送数据
        /// </summary>
        /// <param name="buffer">待发送数据</param>
        void Send(byte[] buffer);
    }
}
