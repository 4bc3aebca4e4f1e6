using System;
using ValnoLio.Frameworks.Commons.Delegates;

namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// Udp通信客户端接口
    /// </summary>
    public interface IUdpClient : IDisposable
    {
        /// <summary>
        /// 数据到达时激活
        /// </summary>
        event DataAvailableEventHandler<byte[]> DataAvailable;

        /// <summary>
        /// 是否正在接收
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// 远程Ip地址
        /// </summary>
        string IP { get; set; }

        /// <summary>
        /// 远程端口
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// 本地端口
        /// </summary>
        int LocalPort { get; set; }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="buffer">待发送数据</param>
        void Send(byte[] buffer);
    }
}
