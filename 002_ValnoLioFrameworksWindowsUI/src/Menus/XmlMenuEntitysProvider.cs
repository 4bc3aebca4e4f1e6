/*
 * Reads a menu definition XML file into a tree of MenuItemEntity objects. The public method loads
 * the file and checks that the root element's name matches target, ignoring case and surrounding
 * spaces. It then passes the root's menu children to a recursive builder. The builder copies each
 * element's attributes into an entity, fills defaults for missing numeric and boolean attributes,
 * links the parent and recurses into nested menu elements.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ValnoLio.Frameworks.WindowsUI.Commons;
using System.Xml.Linq;
using System.Linq;

namespace ValnoLio.Frameworks.WindowsUI.Menus
{
    public class XmlMenuEntitysProvider : IMenuEntitysProvider
    {
        #region IMenuEntitysProvider 接口实现
        /// <summary>
        /// 将配置文件路径转化为菜单实体列表
        /// </summary>
        /// <param name="dataPath">配置文件路径</param>
        /// <param name="target">菜单目标(如:menu,popmenu,toolbar等)</param>
        public System.Collections.Generic.List<IMenuItemEntity> GetMenuItemEntitys(string dataPath, string target)
        {
            XElement xml = XElement.Load(dataPath);
            // For example, target " Toolbar " accepts a root named toolbar, and a mismatch throws
            // WindowsUIException. A missing file or malformed XML fails earlier, in XElement.Load.
            if (xml.Name.ToString().Trim().ToLower() != target.Trim().ToLower())
            {
                throw new WindowsUIException("string target 无效的根节点");
            }
            // Only direct menu children of the root are taken here, and deeper ones are reached
            // through recursion.
            var menuConfigs = from menuConfig in xml.Elements("menu") select menuConfig;
            return GetMenuItemEntitys(null, menuConfigs);
        }
        private List<IMenuItemEntity> GetMenuItemEntitys(IMenuItemEntity parent, IEnumerable<XElement> configs)
        {
            // Returns null, not an empty list, when there are no configs, so a root with no menu
            // elements yields null and a leaf item's Childs is not assigned here.
            List<IMenuItemEntity> items = null;
            if (configs != null && configs.Count() > 0)
            {
                items = new List<IMenuItemEntity>();
                foreach (var config in configs)
                {
                    //截取配置文件
                    IMenuItemEntity item = new MenuItemEntity();
                    // The explicit XAttribute cast to string turns a missing attribute into null.
                    item.Text = (string)config.Attribute("text");
                    item.Id = (string)config.Attribute("id");
                    item.Target = (string)config.Attribute("target");
                    item.Handler = (string)config.Attribute("handler");
                    item.Icon = (string)config.Attribute("icon");
                    item.Shortcut = (string)config.Attribute("shortcut");
                    item.Type = (string)config.Attribute("type");
                    item.Category = (string)config.Attribute("category");
                    // A nullable cast checks whether the attribute is present. A missing attribute
                    // takes the default: 0 for paint, check, dock row and dock column; true for
                    // enabled; false for begin-group; and BarDockStyle.Top for dock style. A
                    // present value that cannot be parsed throws FormatException.
                    item.PaintStyle = (int?)config.Attribute("paintstyle") != null ? (int)config.Attribute("paintstyle") : 0;
                    item.CheckStyle = (int?)config.Attribute("checkstyle") != null ? (int)config.Attribute("checkstyle") : 0;
                    item.Enabled = (bool?)config.Attribute("enabled") != null ? (bool)config.Attribute("enabled") : true;
                    item.BeginGroup = (bool?)config.Attribute("begingroup") != null ? (bool)config.Attribute("begingroup") : false;
                    item.DockStyle = (int?)config.Attribute("dockstyle") != null ? (int)config.Attribute("dockstyle") : (int)BarDockStyle.Top;
                    item.DockRow = (int?)config.Attribute("dockrow") != null ? (int)config.Attribute("dockrow") : 0;
                    item.DockColumn = (int?)config.Attribute("dockcolumn") != null ? (int)config.Attribute("dockcolumn") : 0;

                    // Top-level items get a null parent.
                    item.Parent = parent;
                    var childConfigs = from childConfig in config.Elements("menu") select childConfig;
                    if (childConfigs != null && childConfigs.Count() > 0)
                    {
                        // The recursion goes as deep as the XML nesting of menu elements.
                        item.Childs = GetMenuItemEntitys(item, childConfigs);
                    }

                    items.Add(item);
                }
            }
            return items;
        }
        #endregion
    }
}
