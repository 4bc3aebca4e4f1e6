using System.Collections.Generic;

namespace Syrorix.Video.Base.TempAdjust
{
    /// <summary>
    /// 分段模板列表
    /// </summary>
    public class TempInfo
    {
        #region 字段

        /// <summary>
        /// 当前设置的分段模板
        /// </summary>
        public static List<TempInfoEntity> tempList = new List<TempInfoEntity>();

        #endregion
    }
}
