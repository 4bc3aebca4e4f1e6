using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// Tcp通信服务端接口
    /// </summary>
    public interface ITcpServer : IDisposable
    {
        /// <summary>
        /// 准备监听时激活
        /// </summary>
        event EventHandler ByListening;

        /// <summary>
        /// 监听已激活时激活
        /// </summary>
        event EventHandler OnListened;

        /// <summary>
        /// 停止监听前激活
        /// </summary>
        event EventHandler ByDoNotListening;

        /// <summary>
        /// 监听已停止时激活
        /// </summary>
        event EventHandler OnDoNotListened;

        /// <summary>
        /// 客户端连接时激活
        /// </summary>
        event OnClientEventHandler OnClientConnected;

        /// <summary>
        /// 客户端断开时激活
        /// </summary>
        event OnClientEventHandler OnClientDisconnected;

        /// <summary>
        /// 客户端有数据到达时激活
        /// </summary>
        event OnClientDataEventHandler OnClientDataAvailable;

        /// <summary>
        /// 已经连接的客户端列表
        /// </summary>
        List<ITcpClient> Clients { get; }

        /// <summary>
        /// 服务端监听Ip地址
        /// </summary>
        string IP { get; set; }

        /// <summary>
        /// 服务端监听端口
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// 监听请求扫描间隔（毫秒）
        /// </summary>
        int ListenInterval { get; set; }

        /// <summary>
        /// 客户端会话接收数据缓冲区大小
        /// </summary>
        int ClientReceiveBufferSize { get; set; }

        /// <summary>
        /// 客户端会话发送数据缓冲区大小
        /// </summary>
        int ClientSendBufferSize { get; set; }

        /// <summary>
        /// 客户端会话等待下次接收数据的时间间隔（毫秒）
        /// </summary>
        int ClientReceiveInterval { get; set; }

        /// <summary>
        /// 正处于监听状态
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// 接受最大监听请求数，小于0则不限制
        /// </summary>
        int MaxListens { get; set; }

        /// <summary>
        /// 根据远程节点名称获取连接的客户端
        /// </summary>
        /// <param name="remoteEndPointName">远程节点名称</param>
        /// <returns>客户端</returns>
        ITcpClient GetClient(string remoteEndPointName);

        /// <summary>
        /// 移除指定的客户端
        /// </summary>
        /// <param name="paramClient">客户端对象</param>
        void RemoveClient(ITcpClient paramClient);

        /// <summary>
        /// 移除指定的客户端
        /// </summary>
        /// <param name="remoteEndPointName">远程节点名称</param>
        void RemoveClient(string remoteEndPointName);

        /// <summary>
        /// 开始监听
        /// </summary>
        void Open();

        /// <summary>
        /// 停止监听
        /// </summary>
        void Close();

        /// <summary>
        /// 把指定的数据发送到所有已连接的客户端
        /// </summary>
        /// <param name="data">数据</param>
        void Broadcast(byte[] data);
    }
}
