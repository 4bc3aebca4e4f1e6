// 替身：代替 DevExpress.XtraTabbedMdi.XtraTabbedMdiManager，给 MDI 主窗体加一排选项卡，每个子窗体一页。
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTabbedMdi
{
    /// <summary>选项卡式 MDI：设置 MdiParent 打开，置为 null 关闭</summary>
    public class XtraTabbedMdiManager : Component
    {
        private Form mdiParent;
        private TabControl tabs;
        private bool syncing;

        /// <summary>选项卡所在的 MDI 主窗体</summary>
        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                if (mdiParent == value) return;
                if (mdiParent != null) Detach();
                mdiParent = value;
                if (mdiParent != null) Attach();
            }
        }

        private void Attach()
        {
            tabs = new TabControl();
            tabs.Dock = DockStyle.Top;
            tabs.Height = 24;
            tabs.SelectedIndexChanged += delegate
            {
                if (!syncing && tabs.SelectedTab != null && !((Form)tabs.SelectedTab.Tag).IsDisposed) ((Form)tabs.SelectedTab.Tag).Activate();
            };
            mdiParent.Controls.Add(tabs);
            MdiClient client = mdiParent.Controls.OfType<MdiClient>().FirstOrDefault();
            mdiParent.Controls.SetChildIndex(tabs, 0);
            if (client != null) mdiParent.Controls.SetChildIndex(client, 0);
            mdiParent.MdiChildActivate += MdiParent_MdiChildActivate;
            Sync();
        }

        private void Detach()
        {
            mdiParent.MdiChildActivate -= MdiParent_MdiChildActivate;
            mdiParent.Controls.Remove(tabs);
            tabs.Dispose();
            tabs = null;
        }

        private void MdiParent_MdiChildActivate(object sender, System.EventArgs e)
        {
            Sync();
        }

        private void Child_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (tabs != null) mdiParent.BeginInvoke((MethodInvoker)Sync);
        }

        /// <summary>选项卡与子窗体对齐，当前子窗体最大化</summary>
        private void Sync()
        {
            if (tabs == null) return;
            syncing = true;
            Form active = mdiParent.ActiveMdiChild;
            Form[] children = mdiParent.MdiChildren.Where(f => !f.IsDisposed && f.Visible).ToArray();
            tabs.TabPages.Clear();
            foreach (Form child in children)
            {
                child.FormClosed -= Child_FormClosed;
                child.FormClosed += Child_FormClosed;
                TabPage page = new TabPage(child.Text);
                page.Tag = child;
                tabs.TabPages.Add(page);
                if (child == active) tabs.SelectedTab = page;
            }
            syncing = false;
            if (active != null) active.WindowState = FormWindowState.Maximized;
        }
    }
}
