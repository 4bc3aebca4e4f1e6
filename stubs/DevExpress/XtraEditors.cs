// 替身：代替 DevExpress.XtraEditors（XtraForm、XtraMessageBox、BaseEdit、TextEdit），建在 Form、MessageBox、TextBox 上。
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>DevExpress 窗体（普通 Form）</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>DevExpress 消息框（转给 MessageBox）</summary>
    public static class XtraMessageBox
    {
        /// <summary>显示消息框</summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Uses the standard Windows MessageBox rather than DevExpress's own skinned message
            // dialog.
            return MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>显示消息框</summary>
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }
    }

    /// <summary>编辑器基类（TextBox）</summary>
    public class BaseEdit : TextBox
    {
    }

    /// <summary>文本编辑器</summary>
    public class TextEdit : BaseEdit
    {
    }
}
