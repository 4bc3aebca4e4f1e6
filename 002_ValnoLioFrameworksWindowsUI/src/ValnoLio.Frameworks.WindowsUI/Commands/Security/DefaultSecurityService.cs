namespace ValnoLio.Frameworks.Permissions
{
    /// <summary>
    /// 默认安全服务：记住经登录对话框登录的用户，退出登录时忘掉
    /// </summary>
    public class DefaultSecurityService
    {
        #region 单例

        private static readonly DefaultSecurityService instance = new DefaultSecurityService();

        private DefaultSecurityService()
        {
        }

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static DefaultSecurityService Instance
        {
            get { return instance; }
        }

        #endregion

        #region 登录状态

        private string userName;

        /// <summary>
        /// 已登录的用户名（未登录为null）
        /// </summary>
        public string UserName
        {
            get { return userName; }
        }

        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool IsAuthorizated
        {
            get { return !string.IsNullOrEmpty(userName); }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="paramUserName">用户名</param>
        public void Authorizate(string paramUserName)
        {
            userName = paramUserName;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void UnAuthorizate()
        {
            userName = null;
        }

        #endregion
    }
}
