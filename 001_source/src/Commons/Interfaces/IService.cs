using System;
using ValnoLio.Frameworks.Commons.Delegates;

namespace ValnoLio.Frameworks.Commons.Interfaces
{
    /// <summary>
    /// 服务触发信息时激活
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">信息事件参数</param>
    public delegate void OnMessageHandler(object sender, OnMessageEventArgs e);

    /// <summary>
    /// 服务接口
    /// </summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// 服务触发信息
        /// </summary>
        event OnMessageHandler OnMessage;

        /// <summary>
        /// 服务名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 服务是否正在运行
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// 初始化服务
        /// </summary>
        void Initialize();

        /// <summary>
        /// 启动服务
        /// </summary>
        void Start();

        /// <summary>
        /// 停止服务
        /// </summary>
        void Stop();
    }
}
