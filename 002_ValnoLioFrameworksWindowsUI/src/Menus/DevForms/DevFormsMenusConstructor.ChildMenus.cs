/*
 * Recursively attaches menu entities under a DevExpress sub-menu. Each entity becomes a bar item
 * through CreateBarItem and is linked under its parent with its separator flag. When that item is
 * itself a sub-menu, the method recurses into the entity's Childs. When it is a button, it gets
 * check-style setup and the shared item_ItemClick handler.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;
using ValnoLio.Frameworks.WindowsUI.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Menus.DevForms
{
    /// <summary>
    /// 使用DevExpress的控件构造菜单和工具栏（子菜单）
    /// </summary>
    public partial class DevFormsMenusConstructor
    {
        #region 私有方法
        /// <summary>
        /// 绑定子菜单
        /// </summary>
        /// <param name="formPlugin">主窗体</param>
        /// <param name="parentItem">上级子菜单项</param>
        /// <param name="barManager">工具条管理器</param>
        /// <param name="list">子菜单项实体</param>
        /// <param name="pluginsDirectory">插件目录</param>
        private static void InitChildMenus(IFormMain formPlugin, BarSubItem parentItem, BarManager barManager, List<IMenuItemEntity> list, string pluginsDirectory)
        {
            foreach (IMenuItemEntity child in list)
            {
                BarItem childItem = CreateBarItem(formPlugin, barManager, pluginsDirectory, child);
                BarItemLink link = parentItem.AddItem(childItem);
                link.BeginGroup = child.BeginGroup;
                BarSubItem subItem = childItem as BarSubItem;
                // Children are added only when the created item is a BarSubItem; null or empty
                // Childs ends the recursion at that branch.
                if (subItem != null && child.Childs != null && child.Childs.Count > 0)
                {
                    InitChildMenus(formPlugin, subItem, barManager, child.Childs, pluginsDirectory);
                }
                BarButtonItem buttonItem = childItem as BarButtonItem;
                if (buttonItem != null)
                {
                    if (child.CheckStyle != MenuCheckStyle.None)
                    {
                        buttonItem.ButtonStyle = BarButtonStyle.Check;
                        buttonItem.Down = child.CheckStyle == MenuCheckStyle.Checked;
                    }
                    buttonItem.ItemClick += new ItemClickEventHandler(item_ItemClick);
                }
            }
        }
        #endregion
    }
}
