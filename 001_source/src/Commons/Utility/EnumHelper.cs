using System;

namespace ValnoLio.Frameworks.Commons.Utility
{
    /// <summary>
    /// 枚举辅助类
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 将整数值转换为指定枚举类型的值
        /// </summary>
        /// <param name="enumType">枚举类型</param>
        /// <param name="value">整数值</param>
        /// <returns>枚举值</returns>
        public static object IntValueToEnum(Type enumType, int value)
        {
            // Enum.ToObject does not check that value is a defined member, so undefined numbers
            // come back as-is.
            return Enum.ToObject(enumType, value);
        }
    }
}
