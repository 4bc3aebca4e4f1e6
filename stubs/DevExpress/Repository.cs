// 替身：代替 DevExpress.XtraEditors.Repository 与 DevExpress.XtraEditors.Controls（仓库编辑项、无效值事件），
// 表格列的编辑项在 DataGridView 上换成对应的列（复选框列；其余为按编辑项显示文本的文本列）。
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>仓库编辑项（表格列的编辑器）</summary>
    public class RepositoryItem
    {
        /// <summary>值的显示文本</summary>
        public virtual string GetDisplayText(object value)
        {
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value);
        }

        /// <summary>在 DataGridView 上承担此编辑项的列</summary>
        internal virtual DataGridViewColumn CreateColumn()
        {
            return new DataGridViewColumn(new DevExpress.XtraGrid.GridTextCell());
        }
    }

    /// <summary>复选框编辑项</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private object valueChecked = true;
        private object valueUnchecked = false;
        private object valueGrayed = null;

        /// <summary>选中时的值</summary>
        public object ValueChecked { get { return valueChecked; } set { valueChecked = value; } }

        /// <summary>未选中时的值</summary>
        public object ValueUnchecked { get { return valueUnchecked; } set { valueUnchecked = value; } }

        /// <summary>不确定时的值</summary>
        public object ValueGrayed { get { return valueGrayed; } set { valueGrayed = value; } }

        /// <summary>由选中状态得到值</summary>
        public object GetValueByState(CheckState state)
        {
            switch (state)
            {
                case CheckState.Checked: return ValueChecked;
                case CheckState.Unchecked: return ValueUnchecked;
                default: return ValueGrayed;
            }
        }

        /// <summary>由值得到选中状态</summary>
        public CheckState GetStateByValue(object value)
        {
            if (object.Equals(value, ValueChecked)) return CheckState.Checked;
            if (object.Equals(value, ValueUnchecked)) return CheckState.Unchecked;
            return CheckState.Indeterminate;
        }

        /// <summary>显示文本为选中状态名</summary>
        public override string GetDisplayText(object value)
        {
            return GetStateByValue(value).ToString();
        }

        internal override DataGridViewColumn CreateColumn()
        {
            DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
            column.TrueValue = ValueChecked;
            column.FalseValue = ValueUnchecked;
            column.IndeterminateValue = ValueGrayed;
            return column;
        }
    }

    /// <summary>下拉查找编辑项（按键值显示文本）</summary>
    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        /// <summary>查找表</summary>
        public object DataSource { get; set; }

        /// <summary>显示字段</summary>
        public string DisplayMember { get; set; }

        /// <summary>键值字段</summary>
        public string ValueMember { get; set; }

        /// <summary>由显示文本找键值（找不到为 null）</summary>
        public object GetKeyValueByDisplayText(string displayText)
        {
            foreach (object item in Items())
            {
                if (Convert.ToString(Field(item, DisplayMember)) == displayText) return Field(item, ValueMember);
            }
            return null;
        }

        /// <summary>键值的显示文本</summary>
        public override string GetDisplayText(object value)
        {
            foreach (object item in Items())
            {
                if (object.Equals(Field(item, ValueMember), value)) return Convert.ToString(Field(item, DisplayMember));
            }
            return base.GetDisplayText(value);
        }

        private IEnumerable Items()
        {
            return (ListBindingHelper.GetList(DataSource) as IEnumerable) ?? new object[0];
        }

        private static object Field(object item, string member)
        {
            return TypeDescriptor.GetProperties(item)[member].GetValue(item);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>无效值的处理方式</summary>
    public enum ExceptionMode
    {
        /// <summary>显示错误</summary>
        DisplayError,
        /// <summary>抛出异常</summary>
        ThrowException,
        /// <summary>不处理（放弃此值）</summary>
        NoAction,
        /// <summary>忽略</summary>
        Ignore
    }

    /// <summary>无效值事件</summary>
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    /// <summary>无效值事件参数</summary>
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        /// <summary>构造</summary>
        public InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
            ExceptionMode = ExceptionMode.DisplayError;
        }

        /// <summary>错误文本</summary>
        public string ErrorText { get; set; }

        /// <summary>无效的值</summary>
        public object Value { get; private set; }

        /// <summary>处理方式</summary>
        public ExceptionMode ExceptionMode { get; set; }
    }
}
