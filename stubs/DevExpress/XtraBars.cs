// 替身：代替 DevExpress.XtraBars（BarManager、Bar、BarItem、BarSubItem、BarButtonItem、分类、快捷键），
// 主菜单条做成 MenuStrip，其余工具条做成 ToolStrip，按行排在 BarDockControl（Panel）里。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    #region 枚举与小类型

    /// <summary>工具条停靠位置</summary>
    public enum BarDockStyle
    {
        /// <summary>不停靠</summary>
        None = 0,
        /// <summary>左</summary>
        Left = 1,
        /// <summary>上</summary>
        Top = 2,
        /// <summary>右</summary>
        Right = 3,
        /// <summary>下</summary>
        Bottom = 4,
        /// <summary>独立</summary>
        Standalone = 5
    }

    /// <summary>工具条项的绘制方式</summary>
    public enum BarItemPaintStyle
    {
        /// <summary>有图标时只显示图标</summary>
        Standard = 0,
        /// <summary>只显示文字</summary>
        Caption = 1,
        /// <summary>工具条上显示图标，菜单中显示文字</summary>
        CaptionInMenu = 2,
        /// <summary>图标和文字</summary>
        CaptionGlyph = 3
    }

    /// <summary>按钮样式</summary>
    public enum BarButtonStyle
    {
        /// <summary>普通按钮</summary>
        Default = 0,
        /// <summary>按下/弹起的开关按钮</summary>
        Check = 1
    }

    /// <summary>快捷键</summary>
    public class BarShortcut
    {
        /// <summary>构造</summary>
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        /// <summary>按键</summary>
        public Keys Key { get; private set; }
    }

    /// <summary>工具条项分类</summary>
    public class BarManagerCategory
    {
        /// <summary>构造</summary>
        public BarManagerCategory(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        /// <summary>分类名</summary>
        public string Name { get; set; }

        /// <summary>分类标识</summary>
        public Guid Guid { get; private set; }
    }

    /// <summary>分类集合</summary>
    public class BarManagerCategoryCollection : Collection<BarManagerCategory>
    {
        /// <summary>按名取分类（没有则为 null）</summary>
        public BarManagerCategory this[string name]
        {
            get { return this.FirstOrDefault(c => c.Name == name); }
        }
    }

    /// <summary>单击事件</summary>
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>单击事件参数</summary>
    public class ItemClickEventArgs : EventArgs
    {
        /// <summary>构造</summary>
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        /// <summary>被单击的项</summary>
        public BarItem Item { get; private set; }
    }

    /// <summary>工具条选项</summary>
    public class BarOptions
    {
        /// <summary>多行</summary>
        public bool MultiLine { get; set; }

        /// <summary>占满整行</summary>
        public bool UseWholeRow { get; set; }
    }

    #endregion

    #region 项与链接

    /// <summary>项在某个工具条或子菜单中的一次出现</summary>
    public class BarItemLink
    {
        private bool beginGroup;

        internal BarItemLink(BarItem item, IBarLinksOwner owner)
        {
            Item = item;
            Owner = owner;
        }

        /// <summary>项</summary>
        public BarItem Item { get; private set; }

        internal IBarLinksOwner Owner { get; private set; }

        /// <summary>之前加分隔线</summary>
        public bool BeginGroup
        {
            get { return beginGroup; }
            set { beginGroup = value; Owner.RebuildLinks(); }
        }
    }

    /// <summary>持有项链接者（工具条、子菜单）</summary>
    internal interface IBarLinksOwner
    {
        void RebuildLinks();
    }

    /// <summary>工具条项基类</summary>
    public abstract class BarItem
    {
        private string caption;
        private bool enabled = true;
        private Image glyph;
        private SuperToolTip superTip;
        private string shortcutKeyDisplayString;
        private BarShortcut itemShortcut;
        private BarItemPaintStyle paintStyle;
        private BarManagerCategory category;
        internal readonly List<ToolStripItem> StripItems = new List<ToolStripItem>();

        /// <summary>单击</summary>
        public event ItemClickEventHandler ItemClick;

        /// <summary>名称</summary>
        public string Name { get; set; }

        /// <summary>编号</summary>
        public int Id { get; set; }

        /// <summary>附带数据</summary>
        public object Tag { get; set; }

        /// <summary>所属管理器</summary>
        public BarManager Manager { get; internal set; }

        /// <summary>标题</summary>
        public string Caption { get { return caption; } set { caption = value; Refresh(); } }

        /// <summary>可用</summary>
        public bool Enabled { get { return enabled; } set { enabled = value; Refresh(); } }

        /// <summary>图标</summary>
        public Image Glyph { get { return glyph; } set { glyph = value; Refresh(); } }

        /// <summary>提示</summary>
        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; Refresh(); } }

        /// <summary>快捷键显示文字</summary>
        public string ShortcutKeyDisplayString { get { return shortcutKeyDisplayString; } set { shortcutKeyDisplayString = value; Refresh(); } }

        /// <summary>快捷键</summary>
        public BarShortcut ItemShortcut { get { return itemShortcut; } set { itemShortcut = value; Refresh(); } }

        /// <summary>绘制方式</summary>
        public BarItemPaintStyle PaintStyle { get { return paintStyle; } set { paintStyle = value; Refresh(); } }

        /// <summary>分类</summary>
        public BarManagerCategory Category
        {
            get { return category; }
            set { category = value; CategoryGuid = value == null ? Guid.Empty : value.Guid; }
        }

        /// <summary>分类标识</summary>
        public Guid CategoryGuid { get; set; }

        internal virtual void OnClick()
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this));
        }

        /// <summary>为一个链接造出显示用的条目</summary>
        internal abstract ToolStripItem CreateStripItem(bool inMenu);

        internal ToolStripItem Realize(BarItemLink link, bool inMenu)
        {
            ToolStripItem stripItem = CreateStripItem(inMenu);
            stripItem.Tag = link;
            stripItem.Click += delegate { if (Enabled) OnClick(); };
            StripItems.Add(stripItem);
            Apply(stripItem);
            return stripItem;
        }

        internal void Forget(ToolStripItem stripItem)
        {
            StripItems.Remove(stripItem);
        }

        /// <summary>把属性同步到已显示的条目</summary>
        protected void Refresh()
        {
            foreach (ToolStripItem stripItem in StripItems) Apply(stripItem);
        }

        internal virtual void Apply(ToolStripItem stripItem)
        {
            stripItem.Name = Name;
            stripItem.Text = Caption;
            stripItem.Enabled = Enabled;
            stripItem.Image = Glyph;
            stripItem.AutoToolTip = false;
            // A SuperTip becomes plain tooltip text through its ToString(), not the formatted
            // super tooltip that DevExpress shows.
            string tip = SuperTip != null ? SuperTip.ToString() : Caption;
            ToolStripMenuItem menuItem = stripItem as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
                Keys key = ItemShortcut != null ? ItemShortcut.Key : Keys.None;
                // The key works only for links shown as menu items, and only for keys WinForms
                // accepts as menu shortcuts. Toolbar buttons merely add ShortcutKeyDisplayString
                // to their tooltip. DevExpress's BarManager handles an item's shortcut wherever
                // its links are placed.
                menuItem.ShortcutKeys = key != Keys.None && ToolStripManager.IsValidShortcut(key) ? key : Keys.None;
                stripItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            else
            {
                if (!string.IsNullOrEmpty(ShortcutKeyDisplayString)) tip += " (" + ShortcutKeyDisplayString + ")";
                bool image = Glyph != null && PaintStyle != BarItemPaintStyle.Caption;
                bool text = Glyph == null || PaintStyle == BarItemPaintStyle.Caption || PaintStyle == BarItemPaintStyle.CaptionGlyph;
                stripItem.DisplayStyle = image && text ? ToolStripItemDisplayStyle.ImageAndText
                    : image ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
            stripItem.ToolTipText = tip;
        }
    }

    /// <summary>按钮项（菜单项或工具条按钮）</summary>
    public class BarButtonItem : BarItem
    {
        private bool down;

        /// <summary>按钮样式</summary>
        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>开关按钮是否按下</summary>
        public bool Down { get { return down; } set { down = value; Refresh(); } }

        internal override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            base.OnClick();
        }

        internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new BarStripButton();
        }

        internal override void Apply(ToolStripItem stripItem)
        {
            base.Apply(stripItem);
            if (stripItem is ToolStripMenuItem) ((ToolStripMenuItem)stripItem).Checked = Down;
            if (stripItem is ToolStripButton) ((ToolStripButton)stripItem).Checked = Down;
        }
    }

    /// <summary>工具条按钮（图标和文字并排时宽度包括两者）</summary>
    internal class BarStripButton : ToolStripButton
    {
        public override Size GetPreferredSize(Size constrainingSize)
        {
            Size size = base.GetPreferredSize(constrainingSize);
            if (DisplayStyle == ToolStripItemDisplayStyle.ImageAndText && Image != null)
            {
                size.Width = Math.Max(size.Width, TextRenderer.MeasureText(Text, Font).Width + Image.Width + Padding.Horizontal + 8);
            }
            return size;
        }
    }

    /// <summary>子菜单项（带下拉的项）</summary>
    public class BarSubItem : BarItem, IBarLinksOwner
    {
        private readonly List<BarItemLink> itemLinks = new List<BarItemLink>();

        /// <summary>子项链接</summary>
        public List<BarItemLink> ItemLinks { get { return itemLinks; } }

        /// <summary>加入子项</summary>
        public BarItemLink AddItem(BarItem item)
        {
            BarItemLink link = new BarItemLink(item, this);
            itemLinks.Add(link);
            if (Manager != null) Manager.Register(item);
            RebuildLinks();
            return link;
        }

        internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            ToolStripDropDownItem dropDown = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            BarLinks.Fill(dropDown.DropDownItems, itemLinks, true);
            return dropDown;
        }

        void IBarLinksOwner.RebuildLinks()
        {
            RebuildLinks();
        }

        private void RebuildLinks()
        {
            foreach (ToolStripDropDownItem dropDown in StripItems.OfType<ToolStripDropDownItem>())
            {
                BarLinks.Fill(dropDown.DropDownItems, itemLinks, true);
            }
        }
    }

    /// <summary>按链接重建条目（只换掉由链接造出的条目和分隔线）</summary>
    internal static class BarLinks
    {
        private static readonly object separatorTag = new object();

        internal static void Fill(ToolStripItemCollection items, List<BarItemLink> links, bool inMenu)
        {
            foreach (ToolStripItem old in items.Cast<ToolStripItem>().Where(i => i.Tag is BarItemLink || i.Tag == separatorTag).ToArray())
            {
                items.Remove(old);
                Discard(old);
            }
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator { Tag = separatorTag });
                items.Add(link.Item.Realize(link, inMenu));
            }
        }

        private static void Discard(ToolStripItem old)
        {
            ToolStripDropDownItem dropDown = old as ToolStripDropDownItem;
            if (dropDown != null)
            {
                foreach (ToolStripItem child in dropDown.DropDownItems.Cast<ToolStripItem>().ToArray()) Discard(child);
            }
            BarItemLink link = old.Tag as BarItemLink;
            if (link != null) link.Item.Forget(old);
            old.Dispose();
        }
    }

    #endregion

    #region 工具条与管理器

    /// <summary>工具条（主菜单条是 MenuStrip，其余是 ToolStrip）</summary>
    public class Bar : IBarLinksOwner
    {
        private readonly List<BarItemLink> itemLinks = new List<BarItemLink>();
        /// <summary>
        /// MultiLine is stored but never read, so items never wrap onto more lines as they do in
        /// DevExpress bars with MultiLine set. Of these options, only UseWholeRow affects layout.
        /// </summary>
        private readonly BarOptions optionsBar = new BarOptions();
        private string text;
        private bool visible = true;
        private int dockRow;
        private int dockCol;
        private BarDockStyle dockStyle = BarDockStyle.Top;
        internal ToolStrip Strip;

        /// <summary>构造</summary>
        public Bar()
        {
        }

        /// <summary>构造并加入管理器</summary>
        public Bar(BarManager manager, string name)
        {
            BarName = name;
            text = name;
            manager.Bars.Add(this);
        }

        /// <summary>所属管理器</summary>
        public BarManager Manager { get; internal set; }

        /// <summary>工具条名</summary>
        public string BarName { get; set; }

        /// <summary>选项</summary>
        public BarOptions OptionsBar { get { return optionsBar; } }

        /// <summary>项链接</summary>
        public List<BarItemLink> ItemLinks { get { return itemLinks; } }

        /// <summary>标题</summary>
        public string Text { get { return text; } set { text = value; Update(); } }

        /// <summary>可见</summary>
        public bool Visible { get { return visible; } set { visible = value; Update(); } }

        /// <summary>停靠行</summary>
        public int DockRow { get { return dockRow; } set { dockRow = value; Update(); } }

        /// <summary>停靠列</summary>
        public int DockCol { get { return dockCol; } set { dockCol = value; Update(); } }

        /// <summary>停靠位置</summary>
        public BarDockStyle DockStyle { get { return dockStyle; } set { dockStyle = value; Update(); } }

        /// <summary>加入项</summary>
        public BarItemLink AddItem(BarItem item)
        {
            BarItemLink link = new BarItemLink(item, this);
            itemLinks.Add(link);
            if (Manager != null) Manager.Register(item);
            RebuildLinks();
            return link;
        }

        void IBarLinksOwner.RebuildLinks()
        {
            RebuildLinks();
        }

        internal void RebuildLinks()
        {
            FillStrip();
            Update();
        }

        internal void FillStrip()
        {
            if (Strip != null) BarLinks.Fill(Strip.Items, itemLinks, Strip is MenuStrip);
        }

        private void Update()
        {
            if (Manager != null) Manager.LayoutBars();
        }
    }

    /// <summary>工具条集合</summary>
    public class BarCollection : Collection<Bar>
    {
        private readonly BarManager manager;

        internal BarCollection(BarManager manager)
        {
            this.manager = manager;
        }

        /// <summary>加入多个</summary>
        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars) Add(bar);
        }

        /// <summary>加入时登记管理器</summary>
        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = manager;
            foreach (BarItemLink link in item.ItemLinks) manager.Register(link.Item);
            manager.LayoutBars();
        }
    }

    /// <summary>停靠区：工具条按行排开（主菜单条和占满整行的工具条拉满一行）</summary>
    public class BarDockControl : Panel
    {
        internal void Arrange(List<List<Bar>> rows)
        {
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            List<ToolStrip> strips = rows.SelectMany(r => r).Select(b => b.Strip).ToList();
            foreach (Control old in Controls.Cast<Control>().Where(c => !strips.Contains(c)).ToArray()) Controls.Remove(old);
            Size proposal = vertical ? new Size(0, 10000) : new Size(10000, 0);
            int offset = 0;
            foreach (List<Bar> row in rows)
            {
                int thickness = 0;
                foreach (Bar bar in row)
                {
                    bar.Strip.Dock = DockStyle.None;
                    bar.Strip.AutoSize = false;
                    if (vertical) bar.Strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                    if (bar.Strip.Parent != this) Controls.Add(bar.Strip);
                    Size size = Preferred(bar.Strip, proposal);
                    thickness = Math.Max(thickness, vertical ? size.Width : size.Height);
                }
                int position = 0;
                foreach (Bar bar in row)
                {
                    Size size = Preferred(bar.Strip, proposal);
                    bool whole = bar.OptionsBar.UseWholeRow || bar.Strip is MenuStrip;
                    if (vertical)
                    {
                        bar.Strip.Bounds = new Rectangle(offset, position, thickness, whole ? Math.Max(ClientSize.Height - position, size.Height) : size.Height);
                        bar.Strip.Anchor = whole ? AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom : AnchorStyles.Left | AnchorStyles.Top;
                        position += bar.Strip.Height;
                    }
                    else
                    {
                        bar.Strip.Bounds = new Rectangle(position, offset, whole ? Math.Max(ClientSize.Width - position, size.Width) : size.Width, thickness);
                        bar.Strip.Anchor = whole ? AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right : AnchorStyles.Left | AnchorStyles.Top;
                        position += bar.Strip.Width;
                    }
                }
                offset += thickness;
            }
            if (vertical) Width = offset; else Height = offset;
        }

        /// <summary>工具条的合适大小（菜单条的高度按菜单项算，不随已拉伸的菜单项增长）</summary>
        private static Size Preferred(ToolStrip strip, Size proposal)
        {
            Size size = strip.GetPreferredSize(proposal);
            if (strip is MenuStrip && strip.Items.Count > 0)
            {
                size.Height = strip.Items.Cast<ToolStripItem>().Max(i => i.GetPreferredSize(Size.Empty).Height) + strip.Padding.Vertical;
            }
            return size;
        }
    }

    /// <summary>停靠区集合：依次加入的是上、下、左、右</summary>
    public class BarDockControls : Collection<BarDockControl>
    {
        private static readonly DockStyle[] order = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };

        /// <summary>加入时定停靠方向</summary>
        protected override void InsertItem(int index, BarDockControl item)
        {
            base.InsertItem(index, item);
            // The side comes from insertion order: top, bottom, left, right, and right again for
            // any further controls. Any Dock value set earlier is overwritten. In DevExpress, a
            // BarDockControl's side is set through its own Dock property.
            item.Dock = order[Math.Min(Count - 1, order.Length - 1)];
            if (item.Dock == DockStyle.Top || item.Dock == DockStyle.Bottom) item.Height = 0; else item.Width = 0;
        }
    }

    /// <summary>工具条管理器</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly BarCollection bars;
        private readonly BarDockControls dockControls = new BarDockControls();
        private readonly List<BarItem> items = new List<BarItem>();
        private readonly BarManagerCategoryCollection categories = new BarManagerCategoryCollection();
        private Bar mainMenu;
        private bool initializing;

        /// <summary>构造并加入容器</summary>
        public BarManager(IContainer container)
        {
            bars = new BarCollection(this);
            container.Add(this);
        }

        /// <summary>工具条</summary>
        public BarCollection Bars { get { return bars; } }

        /// <summary>停靠区</summary>
        public BarDockControls DockControls { get { return dockControls; } }

        /// <summary>全部项</summary>
        public List<BarItem> Items { get { return items; } }

        /// <summary>分类</summary>
        public BarManagerCategoryCollection Categories { get { return categories; } }

        /// <summary>所在窗体</summary>
        public Control Form { get; set; }

        /// <summary>最大项编号</summary>
        public int MaxItemId { get; set; }

        /// <summary>主菜单条</summary>
        public Bar MainMenu
        {
            get { return mainMenu; }
            set { mainMenu = value; LayoutBars(); }
        }

        /// <summary>取新的项编号</summary>
        public int GetNewItemId()
        {
            return MaxItemId++;
        }

        /// <summary>立即完成初始化</summary>
        public void ForceInitialize()
        {
            initializing = false;
            LayoutBars();
        }

        /// <summary>开始初始化</summary>
        public void BeginInit()
        {
            initializing = true;
        }

        /// <summary>结束初始化</summary>
        public void EndInit()
        {
            ForceInitialize();
        }

        internal void Register(BarItem item)
        {
            if (!items.Contains(item)) items.Add(item);
            item.Manager = this;
            BarSubItem subItem = item as BarSubItem;
            if (subItem != null)
            {
                foreach (BarItemLink link in subItem.ItemLinks) Register(link.Item);
            }
        }

        /// <summary>把各工具条放进对应的停靠区</summary>
        internal void LayoutBars()
        {
            if (initializing) return;
            foreach (Bar bar in bars)
            {
                bool isMenu = bar == mainMenu;
                if (bar.Strip == null || (bar.Strip is MenuStrip) != isMenu)
                {
                    if (bar.Strip != null) bar.Strip.Dispose();
                    bar.Strip = isMenu ? new MenuStrip() : new ToolStrip();
                    bar.FillStrip();
                }
                bar.Strip.Name = bar.BarName;
                bar.Strip.Text = bar.Text;
                Form form = Form as Form;
                if (isMenu && form != null && form.MainMenuStrip == null) form.MainMenuStrip = (MenuStrip)bar.Strip;
            }
            foreach (BarDockControl dock in dockControls)
            {
                BarDockStyle style = dock.Dock == DockStyle.Top ? BarDockStyle.Top : dock.Dock == DockStyle.Bottom ? BarDockStyle.Bottom
                    : dock.Dock == DockStyle.Left ? BarDockStyle.Left : BarDockStyle.Right;
                // Only bars whose DockStyle matches the side of an added dock control are shown. A
                // bar docked None or Standalone never appears, whereas DevExpress floats it or
                // places it in a standalone dock control.
                List<List<Bar>> rows = bars.Where(b => b.Visible && b.DockStyle == style)
                    .OrderBy(b => b == mainMenu ? -1 : b.DockRow).ThenBy(b => b.DockCol)
                    .GroupBy(b => b == mainMenu ? -1 : b.DockRow).Select(g => g.ToList()).ToList();
                // Positions come only from DockRow and DockCol. Unlike DevExpress bars, the strips
                // cannot be dragged or customized by the user at run time.
                dock.Arrange(rows);
            }
        }
    }

    #endregion
}
