using System;

namespace ValnoLio.Frameworks.Commons.Interfaces
{
    /// <summary>
    /// 服务运行状态
    /// </summary>
    public enum RunState
    {
        /// <summary>
        /// 未加载
        /// </summary>
        UnLoad,
        /// <summary>
        /// 加载
        /// </summary>
        Load,
        /// <summary>
        /// 准备
        /// </summary>
        Prepare,
        /// <summary>
        /// 主运行
        /// </summary>
        Main
    }

    /// <summary>
    /// 服务运行状态改变时激活
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="currentState">当前状态</param>
    public delegate void RunStateChangedHandler(object sender, RunState currentState);

    /// <summary>
    /// 带运行状态的服务接口
    /// </summary>
    public interface IStateService : IDisposable
    {
        /// <summary>
        /// 服务触发信息
        /// </summary>
        event OnMessageHandler OnMessage;

        /// <summary>
        /// 运行状态改变
        /// </summary>
        event RunStateChangedHandler RunStateChanged;

        /// <summary>
        /// 服务名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 当前运行状态
        /// </summary>
        RunState State { get; }

        /// <summary>
        /// 改变运行状态
        /// </summary>
        /// <param name="state">目标状态</param>
        void ChangeRunState(RunState state);
    }
}
