// 替身：代替 DevExpress.Utils（SetOptions 按名读写选项、SuperToolTip 提示）。
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace DevExpress.Utils
{
    /// <summary>按名字读写选项对象上的布尔选项</summary>
    public static class SetOptions
    {
        /// <summary>读布尔选项</summary>
        public static bool OptionValueByString(string name, object options)
        {
            return (bool)Option(name, options).GetValue(options, null);
        }

        /// <summary>写布尔选项</summary>
        public static void SetOptionValueByString(string name, object options, bool value)
        {
            Option(name, options).SetValue(options, value, null);
        }

        private static PropertyInfo Option(string name, object options)
        {
            return options.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }
    }

    /// <summary>提示项基类</summary>
    public class BaseToolTipItem
    {
        /// <summary>文本</summary>
        public string Text { get; set; }
    }

    /// <summary>提示内容项</summary>
    public class ToolTipItem : BaseToolTipItem
    {
    }

    /// <summary>提示标题项</summary>
    public class ToolTipTitleItem : BaseToolTipItem
    {
    }

    /// <summary>多行提示</summary>
    public class SuperToolTip
    {
        private readonly List<BaseToolTipItem> items = new List<BaseToolTipItem>();

        /// <summary>提示项</summary>
        public List<BaseToolTipItem> Items { get { return items; } }

        /// <summary>提示的全文（每项一行）</summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (BaseToolTipItem item in items)
            {
                if (text.Length > 0) text.AppendLine();
                text.Append(item.Text);
            }
            return text.ToString();
        }
    }
}
