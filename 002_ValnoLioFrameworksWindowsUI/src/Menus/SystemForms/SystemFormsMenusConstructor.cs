/*
 * Builds standard WinForms menus and toolbars (MenuStrip, ToolStrip and ToolStripPanel) from menu
 * entities supplied by an IMenuEntitysProvider, and runs the configured command on click.
 * InitMenus turns top-level entities into ToolStripMenuItems through CreateToolStripItem.
 * CreateToolStripItem calls InitChildMenus for nested entities, and InitChildMenus calls back into
 * CreateToolStripItem, so the whole entity tree is built recursively. InitTools builds one
 * ToolStrip of ToolStripButtons per top-level entity. Every clickable item carries a
 * MenuCommandInfo in its Tag, and the click handlers pass that Tag to ProcessMenuCommand.
 * ProcessMenuCommand resolves the handler command by reflection and executes it with the main form
 * and MDI context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ValnoLio.Frameworks.WindowsUI.Commands;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Commons;
using System.Drawing;
using ValnoLio.Frameworks.Commons.Utility;
using System.Reflection;

namespace ValnoLio.Frameworks.WindowsUI.Menus.SystemForms
{
    /// <summary>
    /// 使用.Net FrameWork2.0的WinForms控件构造菜单和工具栏
    /// </summary>
    public class SystemFormsMenusConstructor
    {
        #region 公共方法
        /// <summary>
        /// 初始化窗体中的菜单项
        /// </summary>
        /// <param name="formPlugin"></param>
        /// <param name="menuStrip"></param>
        /// <param name="dataPath"></param>
        /// <param name="target"></param>
        /// <param name="menuEntitysProvider"></param>
        public static void InitMenus(IFormMain formPlugin, MenuStrip menuStrip, string dataPath, string target, IMenuEntitysProvider menuEntitysProvider, string pluginsDirectory)
        {
            // Items are collected first and added to the MenuStrip in a single AddRange call. A
            // null or empty entity list adds nothing.
            List<IMenuItemEntity> enitys = menuEntitysProvider.GetMenuItemEntitys(dataPath, target);
            if (enitys != null && enitys.Count > 0)
            {
                List<ToolStripItem> mainMenuList = new List<ToolStripItem>();
                ToolStripMenuItem toolStripMenuItem;
                foreach (IMenuItemEntity mainMenu in enitys)
                {
                    if (mainMenu.BeginGroup)
                    {
                        // A BeginGroup entity is preceded by a separator named after the entity's
                        // Id, so the separator sits before the item it groups.
                        mainMenuList.Add(new ToolStripSeparator() { Name = "ToolStripSeparator_" + mainMenu.Id });
                    }
                    toolStripMenuItem = CreateToolStripItem(formPlugin, pluginsDirectory, mainMenu);
                    // CreateToolStripItem has already applied this prefix, so the name carries it
                    // twice. For example, Id "File" gives
                    // "ToolStripMenuItem_ToolStripMenuItem_File".
                    toolStripMenuItem.Name = "ToolStripMenuItem_" + toolStripMenuItem.Name;
                    // Only leaf items get the click handler. An item with children just opens its
                    // drop-down, which CreateToolStripItem has already filled.
                    if (mainMenu.Childs == null || mainMenu.Childs.Count == 0)
                    {
                        toolStripMenuItem.Click += new EventHandler(toolStripMenuItem_Click);
                    }
                    mainMenuList.Add(toolStripMenuItem);
                }
                menuStrip.Items.AddRange(mainMenuList.ToArray());
            }
        }
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        /// <param name="formPlugin"></param>
        /// <param name="toolStripPanel"></param>
        /// <param name="dataPath"></param>
        /// <param name="target"></param>
        /// <param name="menuEntitysProvider"></param>
        /// <param name="pluginsDirectory"></param>
        public static void InitTools(IFormMain formPlugin, ToolStripPanel toolStripPanel, string dataPath, string target, IMenuEntitysProvider menuEntitysProvider, string pluginsDirectory)
        {
            // Each top-level entity becomes one ToolStrip whose Name and Text come from the
            // entity, and its children become ToolStripButtons. Unlike CreateToolStripItem,
            // buttons get no shortcut and no nested children.
            List<IMenuItemEntity> enitys = menuEntitysProvider.GetMenuItemEntitys(dataPath, target);
            if (enitys != null && enitys.Count > 0)
            {
                List<ToolStrip> tools = new List<ToolStrip>();
                ToolStrip ts;
                List<ToolStripItem> toolStripMenuItemList;
                ToolStripButton toolStripMenuItem;
                Type pluginFormType;
                foreach (IMenuItemEntity main in enitys)
                {
                    ts = new ToolStrip();
                    ts.Name = "ToolStrip_" + main.Id;
                    ts.Text = main.Text;
                    // An entity without children still produces an empty ToolStrip, which is
                    // joined to the panel like the others.
                    if (main.Childs != null && main.Childs.Count > 0)
                    {
                        toolStripMenuItemList = new List<ToolStripItem>();
                        foreach (IMenuItemEntity child in main.Childs)
                        {
                            if (child.BeginGroup)
                            {
                                toolStripMenuItemList.Add(new ToolStripSeparator() { Name = "ToolStripSeparator_" + child.Id });
                            }

                            toolStripMenuItem = new ToolStripButton();
                            toolStripMenuItem.Name = "ToolStripButton_" + child.Id;
                            toolStripMenuItem.Text = child.Text;
                            toolStripMenuItem.ToolTipText = child.Text;
                            toolStripMenuItem.Enabled = child.Enabled;
                            switch (child.CheckStyle)
                            {
                                case Menus.MenuCheckStyle.None:
                                    break;
                                case Menus.MenuCheckStyle.UnChecked:
                                    toolStripMenuItem.CheckOnClick = true;
                                    toolStripMenuItem.Checked = false;
                                    break;
                                case Menus.MenuCheckStyle.Checked:
                                    toolStripMenuItem.CheckOnClick = true;
                                    toolStripMenuItem.Checked = true;
                                    break;
                            }

                            // Buttons show only their image, and the text appears through the
                            // automatic tooltip. A button whose icon cannot be loaded therefore
                            // has no visible content.
                            toolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
                            toolStripMenuItem.AutoToolTip = true;
                            // Same icon lookup order as in CreateToolStripItem: the Target form's
                            // assembly if its type can be found (lookup errors are swallowed),
                            // otherwise the main form's assembly, then ResourceProvider's assembly
                            // as a last resort when no image came back.
                            if (!string.IsNullOrEmpty(child.Icon))
                            {
                                if (!string.IsNullOrEmpty(child.Target))
                                {
                                    pluginFormType = null;
                                    try
                                    {
                                        pluginFormType = ReflectHelper.GetPluginType<IFormPlugin>(pluginsDirectory, child.Target);
                                    }
                                    catch
                                    { }
                                    if (pluginFormType != null)
                                    {
                                        toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(child.Icon, pluginFormType.Assembly);
                                    }
                                    else
                                    {
                                        toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(child.Icon, formPlugin.GetType().Assembly);
                                    }
                                }
                                else
                                {
                                    toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(child.Icon, formPlugin.GetType().Assembly);
                                }
                                if (toolStripMenuItem.Image == null)
                                {
                                    toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(child.Icon, typeof(ResourceProvider).Assembly);
                                }
                            }
                            // Every button gets a MenuCommandInfo and a click handler, so each one
                            // runs its entity's Handler when clicked.
                            toolStripMenuItem.Tag = new MenuCommandInfo()
                            {
                                MenuItemEntity = child,
                                FormMain = formPlugin,
                                PluginsDirectory = pluginsDirectory,
                            };
                            toolStripMenuItem.Click += new EventHandler(toolStripButton_Click);
                            toolStripMenuItemList.Add(toolStripMenuItem);
                        }
                        ts.Items.AddRange(toolStripMenuItemList.ToArray());
                    }
                    tools.Add(ts);
                }
                // The strips are joined to the panel in reverse of the order in which they were
                // built, starting with the last one.
                for (int i = tools.Count - 1; i >= 0; i--)
                {
                    toolStripPanel.Join(tools[i]);
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 绑定子菜单
        /// </summary>
        /// <param name="formPlugin"></param>
        /// <param name="parentToolStripMenuItem"></param>
        /// <param name="list"></param>
        /// <param name="pluginsDirectory"></param>
        private static void InitChildMenus(IFormMain formPlugin, ToolStripMenuItem parentToolStripMenuItem, List<IMenuItemEntity> list, string pluginsDirectory)
        {
            // Mirrors the top-level loop in InitMenus for one level of children. Each child is
            // built through CreateToolStripItem, which recurses into this method again for deeper
            // levels.
            List<ToolStripItem> toolStripMenuItemList = new List<ToolStripItem>();
            ToolStripMenuItem toolStripMenuItem;
            foreach (IMenuItemEntity child in list)
            {
                if (child.BeginGroup)
                {
                    // Separators at child level use the "MenuStripSeparator_" prefix, unlike the
                    // "ToolStripSeparator_" prefix used at the top level and on toolbars.
                    toolStripMenuItemList.Add(new ToolStripSeparator() { Name = "MenuStripSeparator_" + child.Id });
                }
                toolStripMenuItem = CreateToolStripItem(formPlugin, pluginsDirectory, child);
                toolStripMenuItem.Name = "ToolStripMenuItem_" + toolStripMenuItem.Name;
                // As at the top level, only leaf children are wired to the click handler.
                if (child.Childs == null || child.Childs.Count == 0)
                {
                    toolStripMenuItem.Click += new EventHandler(toolStripMenuItem_Click);
                }
                toolStripMenuItemList.Add(toolStripMenuItem);
            }
            // Children are added in one batch after all of them have been built.
            parentToolStripMenuItem.DropDownItems.AddRange(toolStripMenuItemList.ToArray());
        }
        /// <summary>
        /// Handles menu item clicks. Senders that are not ToolStripMenuItems, and items without a
        /// MenuCommandInfo Tag, are ignored.
        /// </summary>
        private static void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                MenuCommandInfo menuCommandInfo = item.Tag as MenuCommandInfo;
                if (menuCommandInfo != null)
                {
                    ProcessMenuCommand(sender, menuCommandInfo);
                }
            }
        }
        /// <summary>
        /// Same as toolStripMenuItem_Click, but for toolbar buttons, which are ToolStripButton
        /// rather than ToolStripMenuItem and would fail the other handler's cast.
        /// </summary>
        private static void toolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton item = sender as ToolStripButton;
            if (item != null)
            {
                MenuCommandInfo menuCommandInfo = item.Tag as MenuCommandInfo;
                if (menuCommandInfo != null)
                {
                    ProcessMenuCommand(sender, menuCommandInfo);
                }
            }
        }
        /// <summary>
        /// 执行菜单项命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menuCommandInfo"></param>
        private static void ProcessMenuCommand(object sender, MenuCommandInfo menuCommandInfo)
        {
            // When Target is set, the target form plugin is created only to see whether it
            // implements IFormMdi. That instance then becomes the command's CurrentMdiForm.
            IFormPlugin targetForm = null;
            if (!string.IsNullOrEmpty(menuCommandInfo.MenuItemEntity.Target))
                targetForm = ReflectHelper.GetPlugin<IFormPlugin>(menuCommandInfo.MenuItemEntity.Target, menuCommandInfo.PluginsDirectory);

            IFormMdi formMdi = targetForm as IFormMdi;

            // The Handler plugin must resolve to an ICommand. Otherwise a WindowsUIException is
            // thrown.
            ICommand command = ReflectHelper.GetPlugin<ICommand>(menuCommandInfo.MenuItemEntity.Handler, menuCommandInfo.PluginsDirectory);
            if (command != null)
            {
                FormCommandBase formMenuCommand = command as FormCommandBase;
                if (formMenuCommand != null)
                {
                    if (menuCommandInfo.FormMain != null)
                    {
                        formMenuCommand.ParentForm = menuCommandInfo.FormMain;
                        // When no IFormMdi came from Target and the main form is an MDI container,
                        // the command receives the active MDI child if it implements IFormMdi. The
                        // cast assumes the IFormMain is a Form.
                        if (formMdi == null && menuCommandInfo.FormMain.IsMdiContainer)
                        {
                            formMdi = ((Form)formMenuCommand.ParentForm).ActiveMdiChild as IFormMdi;
                        }
                        formMenuCommand.CurrentMdiForm = formMdi;
                        // The clicked ToolStripMenuItem or ToolStripButton is passed on, so the
                        // command can, for example, read its Checked state.
                        formMenuCommand.CurrentMenuItem = sender;
                        formMenuCommand.Tag = menuCommandInfo.MenuItemEntity;
                        formMenuCommand.Execute();
                    }
                    else
                        throw new WindowsUIException("菜单中的窗体命令未配置目标窗体Target");
                }
                else
                {
                    // A command that is not a form command gets only the menu entity in its Tag.
                    command.Tag = menuCommandInfo.MenuItemEntity;
                    command.Execute();
                }
            }
            else
                throw new WindowsUIException("菜单为配置");
        }
        /// <summary>
        /// Creates one menu item, including its whole subtree, from an entity. Unlike the
        /// DevExpress builder, the item type is always ToolStripMenuItem whatever the entity says,
        /// and Shortcut is turned into Keys by ShortCutProvider.
        /// </summary>
        private static ToolStripMenuItem CreateToolStripItem(IFormMain formPlugin, string pluginsDirectory, IMenuItemEntity mainMenu)
        {
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Name = "ToolStripMenuItem_" + mainMenu.Id;
            toolStripMenuItem.Text = mainMenu.Text;
            toolStripMenuItem.ToolTipText = mainMenu.Text;
            toolStripMenuItem.ShortcutKeyDisplayString = mainMenu.Shortcut;
            toolStripMenuItem.ShortcutKeys = ShortCutProvider.CreateShortCut(mainMenu.Shortcut);
            toolStripMenuItem.Enabled = mainMenu.Enabled;
            switch (mainMenu.CheckStyle)
            {
                case Menus.MenuCheckStyle.None:
                    break;
                case Menus.MenuCheckStyle.UnChecked:
                    toolStripMenuItem.CheckOnClick = true;
                    toolStripMenuItem.Checked = false;
                    break;
                case Menus.MenuCheckStyle.Checked:
                    toolStripMenuItem.CheckOnClick = true;
                    toolStripMenuItem.Checked = true;
                    break;
            }
            toolStripMenuItem.AutoToolTip = true;
            // Icon lookup order: the Target form's assembly when its type can be found, otherwise
            // the main form's assembly, with ResourceProvider's assembly as a final fallback when
            // no image is found. Errors while locating the Target type are swallowed.
            if (!string.IsNullOrEmpty(mainMenu.Icon))
            {
                if (!string.IsNullOrEmpty(mainMenu.Target))
                {
                    Type pluginFormType = null;
                    try
                    {
                        pluginFormType = ReflectHelper.GetPluginType<IFormPlugin>(pluginsDirectory, mainMenu.Target);
                    }
                    catch
                    { }
                    if (pluginFormType != null)
                    {
                        toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(mainMenu.Icon, pluginFormType.Assembly);
                    }
                    else
                    {
                        toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(mainMenu.Icon, formPlugin.GetType().Assembly);
                    }
                }
                else
                {
                    toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(mainMenu.Icon, formPlugin.GetType().Assembly);
                }
                if (toolStripMenuItem.Image == null)
                {
                    toolStripMenuItem.Image = ResourceProvider.GetSecurityResource<Image>(mainMenu.Icon, typeof(ResourceProvider).Assembly);
                }
            }
            // The Tag is set even on items with children, although only leaf items are wired to a
            // click handler by the callers.
            toolStripMenuItem.Tag = new MenuCommandInfo()
            {
                MenuItemEntity = mainMenu,
                FormMain = formPlugin,
                PluginsDirectory = pluginsDirectory,
            };
            // Recursion point: children are built before the item is returned, so the caller
            // receives a complete subtree.
            if (mainMenu.Childs != null && mainMenu.Childs.Count > 0)
            {
                InitChildMenus(formPlugin, toolStripMenuItem, mainMenu.Childs, pluginsDirectory);
            }
            return toolStripMenuItem;
        }
        #endregion
    }
}
