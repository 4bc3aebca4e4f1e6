/*
 * Turns shortcut text such as "Ctrl+Shift+S" into a Keys value by splitting it on '+' and OR-ing
 * together the value of each part. CreateDevBarShortcut wraps the same result for a DevExpress bar
 * item.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace ValnoLio.Frameworks.WindowsUI.Commons
{
    /// <summary>
    /// 由菜单配置的快捷键文字（如 Ctrl+Shift+S、F5）生成快捷键
    /// </summary>
    public static class ShortCutProvider
    {
        #region 公共方法

        /// <summary>
        /// 生成 WinForms 快捷键（空文字为 Keys.None）
        /// </summary>
        /// <param name="shortcut">快捷键文字，各键以 + 连接</param>
        public static Keys CreateShortCut(string shortcut)
        {
            Keys keys = Keys.None;
            if (string.IsNullOrEmpty(shortcut))
            {
                return keys;
            }
            foreach (string part in shortcut.Split('+'))
            {
                string key = part.Trim();
                // Modifiers match regardless of case, and "ctrl" and "control" both give Control.
                switch (key.ToLower())
                {
                    case "ctrl":
                    case "control":
                        keys |= Keys.Control;
                        break;
                    case "shift":
                        keys |= Keys.Shift;
                        break;
                    case "alt":
                        keys |= Keys.Alt;
                        break;
                    default:
                        // Any other part is parsed by name ignoring case, so "f5" gives F5. A
                        // single digit gets a D prefix because Keys names the number keys D0 to
                        // D9, so "Ctrl+1" gives Control | D1. A name Keys does not define makes
                        // Enum.Parse throw.
                        keys |= (Keys)Enum.Parse(typeof(Keys), key.Length == 1 && char.IsDigit(key[0]) ? "D" + key : key, true);
                        break;
                }
            }
            return keys;
        }

        /// <summary>
        /// 生成 DevExpress 工具条快捷键
        /// </summary>
        /// <param name="shortcut">快捷键文字，各键以 + 连接</param>
        public static BarShortcut CreateDevBarShortcut(string shortcut)
        {
            return new BarShortcut(CreateShortCut(shortcut));
        }

        #endregion
    }
}
