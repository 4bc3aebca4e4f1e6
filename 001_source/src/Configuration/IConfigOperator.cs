using System;

namespace ValnoLio.Frameworks.Configuration
{
    /// <summary>
    /// 配置改变时激活
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">事件参数</param>
    public delegate void ConfigChangeHandler(object sender, EventArgs e);

    /// <summary>
    /// 配置操作接口
    /// </summary>
    public interface IConfigOperator
    {
        /// <summary>
        /// 配置改变
        /// </summary>
        event ConfigChangeHandler ConfigChange;

        /// <summary>
        /// 从配置文件读取配置
        /// </summary>
        void UpdateConfig();

        /// <summary>
        /// 获取配置值
        /// </summary>
        /// <param name="paramKey">键</param>
        /// <returns>值</returns>
        string GetValue(string paramKey);

        /// <summary>
        /// 修改配置项
        /// </summary>
        /// <param name="paramKey">键</param>
        /// <param name="paramValue">值</param>
        void ModifyItem(string paramKey, string paramValue);

        /// <summary>
        /// 保存配置到配置文件
        /// </summary>
        void Save();
    }
}
