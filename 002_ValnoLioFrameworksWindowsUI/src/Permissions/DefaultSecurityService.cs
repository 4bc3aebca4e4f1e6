/*
 * Process-wide singleton that holds an in-memory table from user name to password, plus the name
 * currently logged in. AddUser fills the table, Authorizate records a name only on an exact match,
 * and UnAuthorizate clears it. IsAuthorizated is derived from that name, so there is no separate
 * flag to keep in step.
 */
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Permissions
{
    /// <summary>
    /// 默认安全服务：核对经登录对话框登录的用户名和密码，记住登录的用户，退出登录时忘掉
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

        private readonly Dictionary<string, string> users = new Dictionary<string, string>();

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
        /// 添加可登录的用户
        /// </summary>
        /// <param name="paramUserName">用户名</param>
        /// <param name="paramPassword">密码</param>
        public void AddUser(string paramUserName, string paramPassword)
        {
            // Assigning through the indexer replaces the password of an existing name instead of
            // throwing on a duplicate; a null name makes Dictionary throw ArgumentNullException.
            users[paramUserName] = paramPassword;
        }

        /// <summary>
        /// 登录：用户名和密码相符才记住用户
        /// </summary>
        /// <param name="paramUserName">用户名</param>
        /// <param name="paramPassword">密码</param>
        /// <returns>是否登录成功</returns>
        public bool Authorizate(string paramUserName, string paramPassword)
        {
            string password;
            // With the default comparer both name and password are compared case-sensitively; a
            // mismatch returns before userName is touched, so an earlier login stays in place. A
            // null name throws from TryGetValue.
            if (!users.TryGetValue(paramUserName, out password) || password != paramPassword)
            {
                return false;
            }
            userName = paramUserName;
            return true;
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
