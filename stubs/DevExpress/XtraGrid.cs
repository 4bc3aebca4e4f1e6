// 替身：代替 DevExpress.XtraGrid（GridControl、GridView、GridColumn、自动筛选行、复制、导出、打印），
// 表格建在 DataGridView 上（筛选时显示匹配行的列表）；打印到默认打印机（没有打印机时在窗口中显示页面）；导出按表格的可见行写成普通文件：xls/txt 为制表符分隔文本，html 为表格，pdf 为逐行文字。
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>表格控件（内含 DataGridView 和自动筛选行）</summary>
    public class GridControl : UserControl
    {
        /// <summary>无效行号</summary>
        public const int InvalidRowHandle = int.MinValue;

        internal readonly DataGridView Grid;
        internal readonly Panel FilterPanel;
        private BaseView mainView;

        /// <summary>构造</summary>
        public GridControl()
        {
            Grid = new DataGridView();
            Grid.Dock = DockStyle.Fill;
            Grid.AllowUserToAddRows = false;
            Grid.AutoGenerateColumns = false;
            Grid.BindingContext = new BindingContext();
            Grid.BackgroundColor = SystemColors.Window;
            FilterPanel = new Panel();
            FilterPanel.Dock = DockStyle.Top;
            FilterPanel.Height = 22;
            FilterPanel.Visible = false;
            Controls.Add(Grid);
            Controls.Add(FilterPanel);
            MainView = new GridView();
        }

        /// <summary>主视图</summary>
        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; mainView.Attach(this); }
        }

        /// <summary>数据源（DataTable、DataView 或 IBindingList）</summary>
        public object DataSource
        {
            get { return mainView.DataSource; }
            set { mainView.Bind(value); }
        }

        /// <summary>能否打印</summary>
        public bool IsPrintingAvailable
        {
            // This stub always reports true. DevExpress returns true only when its printing
            // library is available.
            get { return true; }
        }

        /// <summary>打印（有打印机时打到默认打印机，否则打开打印预览）</summary>
        public void Print()
        {
            // This stub prints each row as one plain text line, with no grid layout. Without an
            // installed printer, it opens a window of page images instead. DevExpress prints the
            // formatted grid.
            GridExport.Print(mainView.ExportTable(), Text);
        }

        /// <summary>导出为 Excel 可打开的制表符分隔文本（UTF-16）</summary>
        public void ExportToXls(string filePath)
        {
            // The result is UTF-16 tab-separated text under whatever file name is given, not the
            // XLS workbook that DevExpress writes.
            File.WriteAllText(filePath, GridExport.ToText(mainView.ExportTable()), Encoding.Unicode);
        }

        /// <summary>导出为制表符分隔文本（UTF-8）</summary>
        public void ExportToText(string filePath)
        {
            File.WriteAllText(filePath, GridExport.ToText(mainView.ExportTable()), Encoding.UTF8);
        }

        /// <summary>导出为 HTML 表格</summary>
        public void ExportToHtml(string filePath)
        {
            File.WriteAllText(filePath, GridExport.ToHtml(mainView.ExportTable()), Encoding.UTF8);
        }

        /// <summary>导出为 PDF（每行一行文字）</summary>
        public void ExportToPdf(string filePath)
        {
            // Each row becomes one line of text, 50 lines to an A4 page, with no table borders or
            // column alignment, unlike the formatted grid that DevExpress exports.
            File.WriteAllBytes(filePath, GridExport.ToPdf(mainView.ExportTable()));
        }
    }

    /// <summary>文本单元格（编辑器是 TextEdit）</summary>
    internal class GridTextCell : DataGridViewCell
    {
        public override Type EditType
        {
            get { return typeof(GridCellEditor); }
        }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        /// <summary>按列的编辑项（列的 Tag）显示文本</summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            RepositoryItem item = OwningColumn != null ? OwningColumn.Tag as RepositoryItem : null;
            if (item != null) return item.GetDisplayText(value);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>下拉查找列由显示文本得键值</summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            RepositoryItemLookUpEdit lookUp = OwningColumn != null ? OwningColumn.Tag as RepositoryItemLookUpEdit : null;
            if (lookUp != null) return lookUp.GetKeyValueByDisplayText(Convert.ToString(formattedValue));
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override bool KeyEntersEditMode(KeyEventArgs e)
        {
            return !e.Control && !e.Alt && (char.IsLetterOrDigit((char)e.KeyCode) || e.KeyCode == Keys.Space || e.KeyCode == Keys.F2);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            GridCellEditor editor = (GridCellEditor)DataGridView.EditingControl;
            editor.EditingControlDataGridView = DataGridView;
            editor.Text = Convert.ToString(initialFormattedValue);
            editor.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
            editor.EditingControlValueChanged = false;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (SolidBrush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
            {
                graphics.FillRectangle(back, cellBounds);
            }
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            Rectangle text = new Rectangle(cellBounds.X + 2, cellBounds.Y, cellBounds.Width - 4, cellBounds.Height - 1);
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, text, selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    /// <summary>单元格的编辑器</summary>
    internal class GridCellEditor : TextEdit, IDataGridViewEditingControl
    {
        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.IBeam; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            BorderStyle = BorderStyle.None;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll) SelectAll(); else SelectionStart = Text.Length;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null) EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }

    /// <summary>导出与打印</summary>
    internal static class GridExport
    {
        internal static string ToText(List<string[]> table)
        {
            StringBuilder text = new StringBuilder();
            foreach (string[] row in table) text.Append(string.Join("\t", row)).Append("\r\n");
            return text.ToString();
        }

        internal static string ToHtml(List<string[]> table)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<html>\r\n<head><meta charset=\"utf-8\"></head>\r\n<body>\r\n<table border=\"1\">\r\n");
            for (int r = 0; r < table.Count; r++)
            {
                string tag = r == 0 ? "th" : "td";
                html.Append("<tr>");
                foreach (string cell in table[r]) html.Append("<" + tag + ">" + cell.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;") + "</" + tag + ">");
                html.Append("</tr>\r\n");
            }
            html.Append("</table>\r\n</body>\r\n</html>\r\n");
            return html.ToString();
        }

        /// <summary>PDF：A4 页，每页 50 行；西文用 Helvetica，中文等用 STSong-Light（UniGB-UCS2-H，带 ToUnicode 以便取出文字）</summary>
        internal static byte[] ToPdf(List<string[]> table)
        {
            const int linesPerPage = 50;
            List<string> lines = table.Select(row => string.Join("    ", row)).ToList();
            int pageCount = Math.Max(1, (lines.Count + linesPerPage - 1) / linesPerPage);
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            string kids = string.Join(" ", Enumerable.Range(0, pageCount).Select(p => (8 + p * 2) + " 0 R"));
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pageCount + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [5 0 R] /ToUnicode 7 0 R >>");
            objects.Add("<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /CIDSystemInfo << /Registry (Adobe) /Ordering (GB1) /Supplement 2 >> /FontDescriptor 6 0 R /DW 1000 >>");
            objects.Add("<< /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >>");
            StringBuilder cmap = new StringBuilder();
            cmap.Append("/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CMapName /UCS2 def /CMapType 2 def\n");
            cmap.Append("1 begincodespacerange <0000> <FFFF> endcodespacerange\n");
            for (int block = 0; block < 256; block += 100)
            {
                int count = Math.Min(100, 256 - block);
                cmap.Append(count + " beginbfrange\n");
                for (int hi = block; hi < block + count; hi++) cmap.AppendFormat("<{0:X2}00> <{0:X2}FF> <{0:X2}00>\n", hi);
                cmap.Append("endbfrange\n");
            }
            cmap.Append("endcmap CMapName currentdict /CMap defineresource pop end end\n");
            objects.Add(Stream(cmap.ToString()));
            for (int p = 0; p < pageCount; p++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (9 + p * 2) + " 0 R >>");
                StringBuilder content = new StringBuilder("BT 14 TL 40 800 Td\n");
                foreach (string line in lines.Skip(p * linesPerPage).Take(linesPerPage))
                {
                    for (int i = 0; i < line.Length;)
                    {
                        bool latin = line[i] < 256;
                        int end = i;
                        while (end < line.Length && (line[end] < 256) == latin) end++;
                        string run = line.Substring(i, end - i);
                        if (latin)
                        {
                            content.Append("/F1 10 Tf (");
                            foreach (char c in run)
                            {
                                if (c == '(' || c == ')' || c == '\\') content.Append('\\').Append(c);
                                else if (c < 32 || c > 126) content.Append('\\').Append(Convert.ToString(c, 8).PadLeft(3, '0'));
                                else content.Append(c);
                            }
                            content.Append(") Tj ");
                        }
                        else
                        {
                            content.Append("/F2 10 Tf <");
                            foreach (byte b in Encoding.BigEndianUnicode.GetBytes(run)) content.Append(b.ToString("X2"));
                            content.Append("> Tj ");
                        }
                        i = end;
                    }
                    content.Append("T*\n");
                }
                content.Append("ET\n");
                objects.Add(Stream(content.ToString()));
            }
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private static string Stream(string data)
        {
            return "<< /Length " + data.Length + " >>\nstream\n" + data + "endstream";
        }

        /// <summary>打印：有打印机时打到默认打印机；没有时在窗口中显示各页</summary>
        internal static void Print(List<string[]> table, string title)
        {
            List<string> lines = table.Select(row => string.Join("    ", row)).ToList();
            int next = 0;
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                if (PrinterSettings.InstalledPrinters.Count > 0)
                {
                    using (PrintDocument document = new PrintDocument())
                    {
                        document.DocumentName = title;
                        document.PrintPage += delegate (object sender, PrintPageEventArgs e)
                        {
                            e.HasMorePages = DrawPage(e.Graphics, e.MarginBounds, lines, ref next, font);
                        };
                        document.Print();
                    }
                    return;
                }
                using (Form preview = new Form())
                {
                    FlowLayoutPanel pages = new FlowLayoutPanel();
                    pages.Dock = DockStyle.Fill;
                    pages.AutoScroll = true;
                    pages.BackColor = SystemColors.AppWorkspace;
                    bool more = true;
                    while (more)
                    {
                        Bitmap page = new Bitmap(827, 1169);
                        using (Graphics graphics = Graphics.FromImage(page))
                        {
                            graphics.Clear(Color.White);
                            more = DrawPage(graphics, new Rectangle(80, 80, 667, 1009), lines, ref next, font);
                        }
                        PictureBox box = new PictureBox();
                        box.Image = page;
                        box.SizeMode = PictureBoxSizeMode.AutoSize;
                        pages.Controls.Add(box);
                    }
                    preview.Text = "打印预览（没有安装打印机）";
                    preview.ClientSize = new Size(860, 700);
                    preview.StartPosition = FormStartPosition.CenterScreen;
                    preview.Controls.Add(pages);
                    preview.ShowDialog();
                    foreach (PictureBox box in pages.Controls) box.Image.Dispose();
                }
            }
        }

        /// <summary>画一页，返回是否还有下一页</summary>
        private static bool DrawPage(Graphics graphics, Rectangle bounds, List<string> lines, ref int next, Font font)
        {
            float y = bounds.Top;
            float height = font.GetHeight(graphics);
            while (next < lines.Count && y + height <= bounds.Bottom)
            {
                graphics.DrawString(lines[next++], font, Brushes.Black, bounds.Left, y);
                y += height;
            }
            return next < lines.Count;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>视图基类</summary>
    public abstract class BaseView : Component
    {
        /// <summary>所属表格控件</summary>
        public GridControl GridControl { get; private set; }

        internal virtual void Attach(GridControl gridControl)
        {
            GridControl = gridControl;
        }

        internal abstract object DataSource { get; }

        internal abstract void Bind(object dataSource);

        internal abstract List<string[]> ExportTable();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>多选方式</summary>
    public enum GridMultiSelectMode
    {
        /// <summary>整行选择</summary>
        RowSelect,
        /// <summary>单元格选择</summary>
        CellSelect
    }

    /// <summary>显示选项</summary>
    public class GridOptionsView
    {
        private readonly GridView view;
        private bool showAutoFilterRow;

        internal GridOptionsView(GridView view)
        {
            this.view = view;
        }

        /// <summary>显示自动筛选行</summary>
        public bool ShowAutoFilterRow
        {
            get { return showAutoFilterRow; }
            set { showAutoFilterRow = value; view.ShowFilterRow(value); }
        }
    }

    /// <summary>选择选项</summary>
    public class GridOptionsSelection
    {
        private readonly GridView view;
        private GridMultiSelectMode multiSelectMode;
        private bool multiSelect;

        internal GridOptionsSelection(GridView view)
        {
            this.view = view;
        }

        /// <summary>多选方式</summary>
        public GridMultiSelectMode MultiSelectMode
        {
            get { return multiSelectMode; }
            set { multiSelectMode = value; view.ApplySelectionOptions(); }
        }

        /// <summary>允许多选</summary>
        public bool MultiSelect
        {
            get { return multiSelect; }
            set { multiSelect = value; view.ApplySelectionOptions(); }
        }
    }

    /// <summary>打印选项</summary>
    public class GridOptionsPrint
    {
        /// <summary>打印明细</summary>
        public bool PrintDetails { get; set; }
    }

    /// <summary>表格视图</summary>
    public class GridView : BaseView
    {
        private readonly GridColumnCollection columns;
        private readonly GridOptionsView optionsView;
        private readonly GridOptionsSelection optionsSelection;
        /// <summary>
        /// PrintDetails is stored but never read by this stub's Print. In DevExpress it controls
        /// whether detail views are printed.
        /// </summary>
        private readonly GridOptionsPrint optionsPrint = new GridOptionsPrint();
        private readonly Dictionary<GridColumn, TextBox> filters = new Dictionary<GridColumn, TextBox>();
        private object source;

        /// <summary>单元格得到无效值</summary>
        public event InvalidValueExceptionEventHandler InvalidValueException;

        /// <summary>构造</summary>
        public GridView()
        {
            columns = new GridColumnCollection(this);
            optionsView = new GridOptionsView(this);
            optionsSelection = new GridOptionsSelection(this);
        }

        internal DataGridView Grid
        {
            get { return GridControl.Grid; }
        }

        #region 选项与列

        /// <summary>显示选项</summary>
        public GridOptionsView OptionsView { get { return optionsView; } }

        /// <summary>选择选项</summary>
        public GridOptionsSelection OptionsSelection { get { return optionsSelection; } }

        /// <summary>打印选项</summary>
        public GridOptionsPrint OptionsPrint { get { return optionsPrint; } }

        /// <summary>全部列</summary>
        public GridColumnCollection Columns { get { return columns; } }

        /// <summary>可见列（按显示顺序）</summary>
        public List<GridColumn> VisibleColumns
        {
            get { return columns.Where(c => c.Column.Visible).OrderBy(c => c.Column.Index).ToList(); }
        }

        #endregion

        #region 焦点、编辑器与行

        /// <summary>当前行号（没有行时为 GridControl.InvalidRowHandle）</summary>
        public int FocusedRowHandle
        {
            get
            {
                if (Grid.CurrentCell != null) return Grid.CurrentCell.RowIndex;
                return Grid.Rows.Count > 0 ? 0 : GridControl.InvalidRowHandle;
            }
            set
            {
                GridColumn column = FocusedColumn;
                if (value >= 0 && value < Grid.Rows.Count && column != null) Grid.CurrentCell = Grid.Rows[value].Cells[column.Column.Index];
            }
        }

        /// <summary>当前列（没有当前单元格时为第一个可见列）</summary>
        public GridColumn FocusedColumn
        {
            get
            {
                if (Grid.CurrentCell != null) return columns.First(c => c.Column == Grid.Columns[Grid.CurrentCell.ColumnIndex]);
                return VisibleColumns.FirstOrDefault();
            }
        }

        /// <summary>正在编辑单元格的编辑器</summary>
        public BaseEdit ActiveEditor
        {
            get { return Grid.IsCurrentCellInEditMode ? Grid.EditingControl as BaseEdit : null; }
        }

        /// <summary>行号对应的数据行（超出为 null）</summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Grid.Rows.Count ? Grid.Rows[rowHandle].DataBoundItem : null;
        }

        /// <summary>某行中被选中的单元格的列</summary>
        public GridColumn[] GetSelectedCells(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= Grid.Rows.Count) return new GridColumn[0];
            DataGridViewRow row = Grid.Rows[rowHandle];
            return VisibleColumns.Where(c => row.Selected || row.Cells[c.Column.Index].Selected).ToArray();
        }

        /// <summary>在数据源末尾加一行并设为当前行</summary>
        public void AddNewRow()
        {
            IList list = ListBindingHelper.GetList(source) as IList;
            object item;
            DataView view = list as DataView;
            if (view != null)
            {
                DataRow row = view.Table.NewRow();
                view.Table.Rows.Add(row);
                item = view.Cast<DataRowView>().First(r => r.Row == row);
            }
            else
            {
                item = ((IBindingList)list).AddNew();
                IEditableObject editable = item as IEditableObject;
                if (editable != null) editable.EndEdit();
            }
            FilterList shown = Grid.DataSource as FilterList;
            if (shown != null) shown.Add(item);
            FocusedRowHandle = Grid.Rows.Cast<DataGridViewRow>().First(r => SameItem(r.DataBoundItem, item)).Index;
        }

        private static bool SameItem(object a, object b)
        {
            DataRowView x = a as DataRowView;
            DataRowView y = b as DataRowView;
            return x != null && y != null ? x.Row == y.Row : a == b;
        }

        /// <summary>设置行的某列的值（转不成列的类型时引发 InvalidValueException）</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null) return;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[column.FieldName];
            object converted;
            try
            {
                converted = ConvertValue(value, property.PropertyType, row is DataRowView);
            }
            catch (Exception ex)
            {
                if (!RaiseInvalidValue(ex.InnerException != null ? ex.InnerException.Message : ex.Message, value)) return;
                throw;
            }
            property.SetValue(row, converted);
            IEditableObject editable = row as IEditableObject;
            if (editable != null) editable.EndEdit();
            Grid.InvalidateRow(rowHandle);
        }

        /// <summary>把选中的单元格按显示文本复制到剪贴板（列以制表符、行以回车换行分隔）</summary>
        public void CopyToClipboard()
        {
            List<GridColumn> visible = VisibleColumns;
            StringBuilder text = new StringBuilder();
            foreach (DataGridViewRow row in Grid.Rows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
            {
                List<GridColumn> selected = visible.Where(c => row.Selected || row.Cells[c.Column.Index].Selected).ToList();
                if (selected.Count == 0) continue;
                text.Append(string.Join("\t", selected.Select(c => c.GetDisplayText(row.Cells[c.Column.Index].Value)))).Append("\r\n");
            }
            if (text.Length > 0) Clipboard.SetText(text.ToString());
        }

        #endregion

        #region 内部

        internal override void Attach(GridControl gridControl)
        {
            base.Attach(gridControl);
            Grid.DataError += Grid_DataError;
            ApplySelectionOptions();
        }

        internal override object DataSource
        {
            get { return source; }
        }

        internal override void Bind(object dataSource)
        {
            ShowFilterRow(false);
            Grid.DataSource = null;
            Grid.Columns.Clear();
            // Every bind discards all columns and recreates them from the data source's
            // properties, so editors, order, visibility and widths set beforehand are lost.
            // DevExpress creates columns automatically only when the view has none.
            columns.Clear();
            if (dataSource != null)
            {
                foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(dataSource))
                {
                    columns.Add(new GridColumn { FieldName = property.Name, Caption = property.DisplayName, ValueType = property.PropertyType });
                }
            }
            source = dataSource;
            Grid.DataSource = dataSource;
            ShowFilterRow(optionsView.ShowAutoFilterRow);
        }

        internal void CreateColumn(GridColumn column, int index)
        {
            DataGridViewColumn created = (column.ColumnEdit ?? new RepositoryItem()).CreateColumn();
            created.Name = column.FieldName;
            created.DataPropertyName = column.FieldName;
            created.HeaderText = column.Caption;
            created.Tag = column.ColumnEdit;
            if (created.CellTemplate is GridTextCell) created.ValueType = column.ValueType;
            DataGridViewColumn old = column.Column;
            if (old != null)
            {
                index = old.Index;
                created.Visible = old.Visible;
                created.Width = old.Width;
                Grid.Columns.Remove(old);
            }
            Grid.Columns.Insert(Math.Min(index, Grid.Columns.Count), created);
            column.Column = created;
        }

        /// <summary>按给定顺序重建表格的列（列的顺序即显示顺序）</summary>
        internal void Reorder(List<GridColumn> order)
        {
            List<DataGridViewColumn> olds = order.Select(c => c.Column).ToList();
            Grid.Columns.Clear();
            for (int i = 0; i < order.Count; i++)
            {
                order[i].Column = null;
                CreateColumn(order[i], i);
                order[i].Column.Visible = olds[i].Visible;
                order[i].Column.Width = olds[i].Width;
                order[i].Column.Frozen = olds[i].Frozen;
                olds[i].Dispose();
            }
            LayoutFilterRow();
        }

        internal void ApplySelectionOptions()
        {
            if (GridControl == null) return;
            Grid.SelectionMode = optionsSelection.MultiSelectMode == GridMultiSelectMode.RowSelect
                ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            Grid.MultiSelect = optionsSelection.MultiSelect;
        }

        internal void ShowFilterRow(bool show)
        {
            if (GridControl == null) return;
            Panel panel = GridControl.FilterPanel;
            panel.Controls.Clear();
            foreach (TextBox box in filters.Values) box.Dispose();
            filters.Clear();
            if (show)
            {
                // The auto-filter row here is a panel of text boxes above the grid, not a row
                // inside it. Boxes are made only for the columns visible at this moment, so a
                // column shown later gets no filter box until the row is shown again.
                foreach (GridColumn column in VisibleColumns)
                {
                    TextBox box = new TextBox();
                    box.TextChanged += delegate { ApplyFilter(); };
                    filters.Add(column, box);
                    panel.Controls.Add(box);
                }
                Grid.ColumnWidthChanged += Grid_LayoutChanged;
                Grid.Scroll += Grid_LayoutChanged;
                LayoutFilterRow();
            }
            else
            {
                Grid.ColumnWidthChanged -= Grid_LayoutChanged;
                Grid.Scroll -= Grid_LayoutChanged;
            }
            ApplyFilter();
            panel.Visible = show;
        }

        private void Grid_LayoutChanged(object sender, EventArgs e)
        {
            LayoutFilterRow();
        }

        private void LayoutFilterRow()
        {
            int x = Grid.RowHeadersVisible ? Grid.RowHeadersWidth : 0;
            x -= Grid.HorizontalScrollingOffset;
            foreach (GridColumn column in VisibleColumns)
            {
                TextBox box;
                if (!filters.TryGetValue(column, out box)) continue;
                box.SetBounds(x, 0, column.Column.Width, GridControl.FilterPanel.Height);
                x += column.Column.Width;
            }
        }

        /// <summary>按筛选行的文字（与显示文本比较，不分大小写）只显示匹配的行</summary>
        private void ApplyFilter()
        {
            if (source == null) return;
            List<KeyValuePair<GridColumn, TextBox>> active = filters.Where(f => f.Value.Text.Length > 0).ToList();
            if (active.Count == 0)
            {
                if (Grid.DataSource != source) Grid.DataSource = source;
                return;
            }
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(source);
            IEnumerable<object> items = ((IEnumerable)ListBindingHelper.GetList(source)).Cast<object>().Where(item => active.All(f =>
                f.Key.GetDisplayText(properties[f.Key.FieldName].GetValue(item)).IndexOf(f.Value.Text, StringComparison.OrdinalIgnoreCase) >= 0));
            Grid.DataSource = new FilterList(items, properties);
        }

        /// <summary>筛选后显示的行</summary>
        private class FilterList : BindingList<object>, ITypedList
        {
            private readonly PropertyDescriptorCollection properties;

            public FilterList(IEnumerable<object> items, PropertyDescriptorCollection properties)
                : base(items.ToList())
            {
                this.properties = properties;
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return properties;
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return string.Empty;
            }
        }

        internal override List<string[]> ExportTable()
        {
            List<GridColumn> visible = VisibleColumns;
            List<string[]> table = new List<string[]>();
            table.Add(visible.Select(c => c.Caption).ToArray());
            foreach (DataGridViewRow row in Grid.Rows)
            {
                table.Add(visible.Select(c => c.GetDisplayText(row.Cells[c.Column.Index].Value)).ToArray());
            }
            return table;
        }

        private static object ConvertValue(object value, Type type, bool dataRow)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || (value is string && ((string)value).Length == 0 && target != typeof(string)))
            {
                return dataRow ? DBNull.Value : null;
            }
            if (target.IsInstanceOfType(value)) return value;
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        /// <summary>引发无效值事件；返回 true 表示要抛出异常</summary>
        private bool RaiseInvalidValue(string errorText, object value)
        {
            InvalidValueExceptionEventArgs args = new InvalidValueExceptionEventArgs(errorText, value);
            if (InvalidValueException != null) InvalidValueException(this, args);
            if (args.ExceptionMode == ExceptionMode.DisplayError)
            {
                XtraMessageBox.Show(args.ErrorText, "无效值", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return args.ExceptionMode == ExceptionMode.ThrowException;
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            if ((e.Context & (DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit)) != 0)
            {
                RaiseInvalidValue(e.Exception.Message, Grid.CurrentCell != null ? Grid.CurrentCell.EditedFormattedValue : null);
            }
        }

        #endregion
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>列的固定位置</summary>
    public enum FixedStyle
    {
        /// <summary>不固定</summary>
        None,
        /// <summary>固定在左边</summary>
        Left,
        /// <summary>固定在右边</summary>
        Right
    }

    /// <summary>表格列</summary>
    public class GridColumn
    {
        private string caption;
        private RepositoryItem columnEdit;
        private FixedStyle fixedStyle;

        internal GridView View;
        internal DataGridViewColumn Column;
        internal Type ValueType;

        /// <summary>字段名</summary>
        public string FieldName { get; set; }

        /// <summary>标题</summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; if (Column != null) Column.HeaderText = value; }
        }

        /// <summary>编辑项（复选框、下拉查找……）</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; if (View != null) View.CreateColumn(this, 0); }
        }

        /// <summary>可见序号（隐藏为 -1；设置时把列移到该位置）</summary>
        public int VisibleIndex
        {
            get { return View.VisibleColumns.IndexOf(this); }
            set
            {
                Column.Visible = value >= 0;
                if (value >= 0) MoveTo(value);
            }
        }

        /// <summary>固定位置：左边的列移到最前并冻结，右边的列移到最后</summary>
        public FixedStyle Fixed
        {
            get { return fixedStyle; }
            set
            {
                fixedStyle = value;
                Column.Frozen = false;
                if (value == FixedStyle.Left) MoveTo(0);
                // A right-fixed column is only moved to the end and is not frozen, so it scrolls
                // out of view. DevExpress keeps right-fixed columns pinned at the right edge.
                if (value == FixedStyle.Right) MoveTo(Column.DataGridView.Columns.Count - 1);
                Column.Frozen = value == FixedStyle.Left;
            }
        }

        /// <summary>把列移到某显示位置</summary>
        private void MoveTo(int displayIndex)
        {
            List<GridColumn> order = View.Columns.Where(c => c != this).OrderBy(c => c.Column.Index).ToList();
            order.Insert(Math.Min(displayIndex, order.Count), this);
            View.Reorder(order);
        }

        /// <summary>值的显示文本</summary>
        public string GetDisplayText(object value)
        {
            return (columnEdit ?? new RepositoryItem()).GetDisplayText(value);
        }
    }

    /// <summary>列集合</summary>
    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        private readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        /// <summary>按字段名取列</summary>
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        /// <summary>加入时在表格上建列</summary>
        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = view;
            view.CreateColumn(item, index);
        }
    }
}
