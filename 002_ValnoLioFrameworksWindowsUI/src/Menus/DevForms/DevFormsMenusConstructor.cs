/*
 * Builds DevExpress main-menu and toolbar items from menu entities that an IMenuEntitysProvider
 * returns for a data path and target, and runs the configured command when an item is clicked.
 * InitMenus and InitTools both turn each entity into a BarItem through CreateBarItem.
 * CreateBarItem stores a MenuCommandInfo (entity, main form, plugin directory) in the item's Tag.
 * item_ItemClick reads that Tag back and passes it to ProcessMenuCommand. ProcessMenuCommand loads
 * the handler command from the plugin directory by reflection, gives it the form context and
 * executes it.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.Commons.Utility;
using ValnoLio.Frameworks.WindowsUI.Commands;
using System.Reflection;
using DevExpress.Utils;
using ValnoLio.Frameworks.WindowsUI.Commons;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Menus.DevForms
{
    /// <summary>
    /// 使用DevExpress的控件构造菜单和工具栏
    /// </summary>
    public partial class DevFormsMenusConstructor
    {
        #region 公共方法
        /// <summary>
        /// Each top-level entity becomes one item on the bar manager's main menu, in provider
        /// order. A null or empty entity list leaves the bar manager untouched: it is not
        /// initialized and the main menu is not made visible.
        /// </summary>
        public static void InitMenus(IFormMain formPlugin, BarManager barManager, string dataPath, string target, IMenuEntitysProvider menuEntitysProvider, string pluginsDirectory)
        {
            List<IMenuItemEntity> enitys = menuEntitysProvider.GetMenuItemEntitys(dataPath, target);
            if (enitys != null && enitys.Count > 0)
            {
                // Called once, before any item is created or linked, and only when there is at
                // least one entity to add.
                barManager.ForceInitialize();
                BarItem mainMenuItem;
                foreach (IMenuItemEntity mainMenu in enitys)
                {
                    mainMenuItem = CreateBarItem(formPlugin, barManager, pluginsDirectory, mainMenu);
                    // Set inside the loop, so the main menu is shown only once at least one item
                    // is being added to it.
                    barManager.MainMenu.Visible = true;
                    BarItemLink link = barManager.MainMenu.AddItem(mainMenuItem);
                    // BeginGroup is set on the link rather than on the item, so it applies only to
                    // this placement of the item on the main menu.
                    link.BeginGroup = mainMenu.BeginGroup;
                    if (mainMenuItem is DevExpress.XtraBars.BarSubItem)
                    {
                        // Nested entities are added only when the entity's Type produced a
                        // BarSubItem; children of any other item type are ignored.
                        if (mainMenu.Childs != null && mainMenu.Childs.Count > 0)
                        {
                            InitChildMenus(formPlugin, (DevExpress.XtraBars.BarSubItem)mainMenuItem, barManager, mainMenu.Childs, pluginsDirectory);
                        }
                    }

                    // Here only a top-level BarButtonItem gets the click handler. Items inside sub
                    // menus get theirs, if at all, from InitChildMenus.
                    if (mainMenuItem is DevExpress.XtraBars.BarButtonItem)
                    {
                        mainMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(item_ItemClick);
                    }
                }
            }
        }

        /// <summary>
        /// Each top-level entity describes one toolbar, and its children become that toolbar's
        /// items. The entity's own Text, dock row, dock column and dock style configure the Bar.
        /// The entity itself never becomes a button.
        /// </summary>
        public static void InitTools(IFormMain formPlugin, BarManager barManager, string dataPath, string target, IMenuEntitysProvider menuEntitysProvider, string pluginsDirectory)
        {
            List<IMenuItemEntity> enitys = menuEntitysProvider.GetMenuItemEntitys(dataPath, target);
            if (enitys != null && enitys.Count > 0)
            {
                barManager.ForceInitialize();
                Bar newbar;
                BarItem bItem;
                foreach (IMenuItemEntity main in enitys)
                {
                    newbar = new Bar(barManager, main.Text);
                    newbar.DockRow = main.DockRow;
                    newbar.DockCol = main.DockColumn;
                    // DockStyle is stored as an integer in the entity and mapped to BarDockStyle
                    // by EnumHelper.
                    newbar.DockStyle = (BarDockStyle)EnumHelper.IntValueToEnum(typeof(BarDockStyle), main.DockStyle);
                    // An entity without children still creates a Bar, which stays empty.
                    if (main.Childs != null && main.Childs.Count > 0)
                    {
                        foreach (IMenuItemEntity child in main.Childs)
                        {
                            bItem = CreateBarItem(formPlugin, barManager, pluginsDirectory, child);
                            BarItemLink link = newbar.AddItem(bItem);
                            link.BeginGroup = child.BeginGroup;
                            // Unlike InitMenus, every toolbar item gets the click handler,
                            // whatever BarItem type it is.
                            bItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(item_ItemClick);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items whose Tag is not a MenuCommandInfo are ignored, so clicks on items not built by
        /// CreateBarItem do nothing.
        /// </summary>
        protected static void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BarItem item = e.Item;
            if (item != null)
            {
                MenuCommandInfo menuCommandInfo = item.Tag as MenuCommandInfo;
                if (menuCommandInfo != null)
                {
                    ProcessMenuCommand(e.Item, menuCommandInfo);
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 执行菜单项命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menuCommandInfo"></param>
        private static void ProcessMenuCommand(object sender, MenuCommandInfo menuCommandInfo)
        {
            // The Target form is resolved only to obtain an IFormMdi context for the command. It
            // is not shown or otherwise used here.
            IFormPlugin targetForm = null;
            if (!string.IsNullOrEmpty(menuCommandInfo.MenuItemEntity.Target))
                targetForm = ReflectHelper.GetPlugin<IFormPlugin>(menuCommandInfo.MenuItemEntity.Target, menuCommandInfo.PluginsDirectory);

            // formMdi is null when no Target is set or when the resolved plugin does not implement
            // IFormMdi.
            IFormMdi formMdi = targetForm as IFormMdi;

            // Handler names the command plugin. If no command is resolved, a WindowsUIException is
            // thrown after the Target lookup has already run.
            ICommand command = ReflectHelper.GetPlugin<ICommand>(menuCommandInfo.MenuItemEntity.Handler, menuCommandInfo.PluginsDirectory);
            if (command != null)
            {
                FormCommandBase formMenuCommand = command as FormCommandBase;
                if (formMenuCommand != null)
                {
                    if (menuCommandInfo.FormMain != null)
                    {
                        formMenuCommand.ParentForm = menuCommandInfo.FormMain;
                        // Fallback for MDI main forms: the command gets the active MDI child if it
                        // implements IFormMdi, otherwise null. The cast to Form assumes the
                        // IFormMain is a WinForms Form.
                        if (formMdi == null && menuCommandInfo.FormMain.IsMdiContainer)
                        {
                            formMdi = ((Form)formMenuCommand.ParentForm).ActiveMdiChild as IFormMdi;
                        }
                        formMenuCommand.CurrentMdiForm = formMdi;
                        formMenuCommand.CurrentMenuItem = sender;
                        formMenuCommand.Tag = menuCommandInfo.MenuItemEntity;
                        // Form commands need a main form. A FormCommandBase reached with a null
                        // FormMain throws instead of executing.
                        formMenuCommand.Execute();
                    }
                    else
                        throw new WindowsUIException("菜单中的窗体命令的主窗体为Null");
                }
                else
                {
                    // A command that is not a FormCommandBase receives only the menu entity and
                    // runs without any form context.
                    command.Tag = menuCommandInfo.MenuItemEntity;
                    command.Execute();
                }
            }
            else
                throw new WindowsUIException("菜单为配置");
        }
        /// <summary>
        /// Builds one BarItem from an entity and registers it with the bar manager. The item is not
        /// linked to any bar here; the caller adds the link.
        /// </summary>
        private static BarItem CreateBarItem(IFormMain formPlugin, BarManager barManager, string pluginsDirectory, IMenuItemEntity menuItemEntity)
        {
            if (string.IsNullOrEmpty(menuItemEntity.Type))
                throw new WindowsUIException("菜单项类型Type不能为空。");
            // Type holds a type name that is instantiated by reflection, so it must name a BarItem
            // subclass such as BarButtonItem or BarSubItem. An empty Type throws before this line.
            BarItem barItem = ReflectHelper.CreateInstance<BarItem>(menuItemEntity.Type);
            barItem.Name = menuItemEntity.Id;
            barItem.Caption = menuItemEntity.Text;
            barItem.SuperTip = CreateTip(menuItemEntity.Text);
            // Each item gets a new ID from the manager, so ids stay unique across menus and
            // toolbars built on the same manager.
            barItem.Id = barManager.GetNewItemId();
            // This Tag is replaced by a MenuCommandInfo further down, which is the value
            // item_ItemClick expects.
            barItem.Tag = menuItemEntity;
            barItem.ShortcutKeyDisplayString = menuItemEntity.Shortcut;
            barItem.ItemShortcut = ShortCutProvider.CreateDevBarShortcut(menuItemEntity.Shortcut);
            barItem.Enabled = menuItemEntity.Enabled;
            // Icon lookup order: the Target plugin form's assembly when that type can be found,
            // otherwise the main form's assembly, and finally ResourceProvider's own assembly if
            // the chosen one yields no image.
            if (!string.IsNullOrEmpty(menuItemEntity.Icon))
            {
                if (!string.IsNullOrEmpty(menuItemEntity.Target))
                {
                    Type pluginFormType = null;
                    // Failures while locating the Target type are swallowed, so a bad Target only
                    // changes where the icon is looked up.
                    try
                    {
                        pluginFormType = ReflectHelper.GetPluginType<IFormPlugin>(pluginsDirectory, menuItemEntity.Target);
                    }
                    catch
                    { }
                    if (pluginFormType != null)
                    {
                        barItem.Glyph = ResourceProvider.GetSecurityResource<System.Drawing.Image>(menuItemEntity.Icon, pluginFormType.Assembly);
                    }
                    else
                    {
                        barItem.Glyph = ResourceProvider.GetSecurityResource<System.Drawing.Image>(menuItemEntity.Icon, formPlugin.GetType().Assembly);
                    }
                }
                else
                {
                    barItem.Glyph = ResourceProvider.GetSecurityResource<System.Drawing.Image>(menuItemEntity.Icon, formPlugin.GetType().Assembly);
                }
                if (barItem.Glyph == null)
                {
                    barItem.Glyph = ResourceProvider.GetSecurityResource<System.Drawing.Image>(menuItemEntity.Icon, typeof(ResourceProvider).Assembly);
                }
            }
            if (!string.IsNullOrEmpty(menuItemEntity.Category))
            {
                // Categories are shared by name. The first item naming a category creates it with
                // a new Guid, and later items with the same name reuse that instance.
                BarManagerCategory category = barManager.Categories[menuItemEntity.Category];
                if (category != null)
                {
                    barItem.Category = category;
                }
                else
                {
                    BarManagerCategory newCategory = new BarManagerCategory(menuItemEntity.Category, Guid.NewGuid());
                    barManager.Categories.Add(newCategory);
                    barItem.Category = newCategory;
                }
            }

            // A PaintStyle of zero or less keeps the BarItem's default paint style.
            if (menuItemEntity.PaintStyle > 0)
            {
                BarItemPaintStyle paintStyle = (BarItemPaintStyle)EnumHelper.IntValueToEnum(typeof(BarItemPaintStyle), menuItemEntity.PaintStyle);
                barItem.PaintStyle = paintStyle;
            }

            barItem.Tag = new MenuCommandInfo()
            {
                MenuItemEntity = menuItemEntity,
                FormMain = formPlugin,
                PluginsDirectory = pluginsDirectory
            };

            return barItem;
        }

        /// <summary>
        /// 创建TIP字符串
        /// </summary>
        /// <param name="contents"></param>
        /// <returns></returns>
        private static DevExpress.Utils.SuperToolTip CreateTip(string contents)
        {
            return CreateTip(null, contents);
        }
        /// <summary>
        /// Produces an empty SuperToolTip when both strings are empty. CreateTip(contents) always
        /// passes a null title, so items get only a content line equal to their caption.
        /// </summary>
        private static DevExpress.Utils.SuperToolTip CreateTip(string title, string contents)
        {
            DevExpress.Utils.SuperToolTip tip = new SuperToolTip();
            if (!string.IsNullOrEmpty(title))
            {
                ToolTipTitleItem toolTipTitle = new ToolTipTitleItem();
                toolTipTitle.Text = title;
                tip.Items.Add(toolTipTitle);
            }
            if (!string.IsNullOrEmpty(contents))
            {
                ToolTipItem toolTipContent = new ToolTipItem();
                toolTipContent.Text = contents;
                tip.Items.Add(toolTipContent);
            }
            return tip;
        }
        #endregion
    }
}
