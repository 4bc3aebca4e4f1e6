/*
 * Shows the entries of TempInfo.tempList in a read-only details list when the form loads, one row
 * per entry with its start frame, time point and local template path, ordered by frame.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Syrorix.Video.Base.TempAdjust;

namespace Syrorix.Video
{
    /// <summary>
    /// 分段模板列表：显示各分段模板及其起始帧
    /// </summary>
    public class TempListForm : Form
    {
        private ListView listViewTemp;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TempListForm()
        {
            InitializeComponent();
        }

        private void TempListForm_Load(object sender, EventArgs e)
        {
            // The list is read once on Load, so later changes to tempList do not appear. OrderBy
            // is stable, so entries with the same Frame keep their order from tempList.
            foreach (TempInfoEntity temp in TempInfo.tempList.OrderBy(l => l.Frame))
            {
                listViewTemp.Items.Add(new ListViewItem(new[] { temp.Frame.ToString(), temp.TimePoint, temp.LocalTempPath }));
            }
        }

        #region 窗体设计

        private void InitializeComponent()
        {
            this.listViewTemp = new ListView();
            this.SuspendLayout();
            // 
            // listViewTemp
            // 
            this.listViewTemp.Columns.Add("起始帧", 80);
            this.listViewTemp.Columns.Add("时间点", 90);
            this.listViewTemp.Columns.Add("模板", 300);
            this.listViewTemp.Dock = DockStyle.Fill;
            this.listViewTemp.FullRowSelect = true;
            this.listViewTemp.Name = "listViewTemp";
            this.listViewTemp.View = View.Details;
            // 
            // TempListForm
            // 
            this.ClientSize = new System.Drawing.Size(490, 260);
            this.Controls.Add(this.listViewTemp);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TempListForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "分段模板列表";
            this.Load += new EventHandler(this.TempListForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
