/*
 * Lets the user pick a square PNG as a fill image, renders it on a BackgroundWorker into a strip
 * shown under the project preview, and reports the result through ApplyFillEvent. The constructor
 * can preload an existing path and start rendering on Load; each new pick reruns the worker, and
 * Clear resets the path and collapses the strip. The worker writes Temp\FillPreview.png and reads
 * it back into fillImg, which it replaces on each run and which is disposed on close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syrorix.Video.Base;
using Syrorix.Video.Properties;

namespace Syrorix.Video
{
    public partial class FillForm : Form
    {
        private BackgroundWorker worker;
        private string fillPath;
        private Image fillImg;
        /// <summary>
        /// Strip height in pixels; with a path it becomes preview height times proportion, e.g. 380
        /// × 0.2 = 76.
        /// </summary>
        private int fillHeight = 80;
        /// <summary>
        /// Arguments: whether a fill path is set, the path, strip height plus 2, and the
        /// apply-to-all flag.
        /// </summary>
        public event Action<bool, string, int, bool> ApplyFillEvent;

        public FillForm(string path, decimal proportion, bool isApplyAll)
        {
            InitializeComponent();
            toolTipFill.SetToolTip(picboxFillImg, "点击选择补地图片");

            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;

            if (!String.IsNullOrEmpty(path) && File.Exists(path))
            {
                fillPath = path;
                txbFillPath.Text = path;
                picboxFillImg.Image = Image.FromFile(path);
                fillHeight = Convert.ToInt32(picboxPreview.Height * proportion);

                // The worker starts on Load because DoWork calls Invoke and BeginInvoke, which
                // need the window handle; the designer's FillForm_Load handler is attached earlier
                // and runs first.
                this.Load += (s, e) => worker.RunWorkerAsync();
            }
            else
            {
                // With no usable file the strip is collapsed to zero height.
                panel2.Height = 0;
                picboxFill.Height = 0;
            }

            chbApplyAll.Checked = isApplyAll;
        }


        private void FillForm_Load(object sender, EventArgs e)
        {
            // Reparenting lets the transparent loading label draw over the strip image.
            lblFillLoading.Parent = picboxFill;

            string previewImgPath = Application.StartupPath + "\\Temp\\Project.jpg";
            if (File.Exists(previewImgPath))
            {
                // Reading the bytes into a MemoryStream avoids holding the file open, unlike
                // Image.FromFile.
                picboxPreview.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(previewImgPath)));
            }
            else
            {
                MessageBox.Show("未找到预览图,请重新加载", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        /// <summary>
        /// 取消补地
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string targetPath = Application.StartupPath + "\\Temp\\FillPreview.png";

            // On a rerun the old image is detached on the UI thread before being disposed, and the
            // old render is deleted before a new one is written.
            if (fillImg != null)
            {
                this.Invoke(new Action(() => picboxFill.Image = null));
                fillImg.Dispose();
                File.Delete(targetPath);
            }

            // The strip is rendered 760 pixels wide, the width of the preview panel.
            if (PremiumOperation.GetFillImage(fillPath, targetPath, 760, fillHeight))
            {
                fillImg = Image.FromStream(new MemoryStream(File.ReadAllBytes(targetPath)));
                this.BeginInvoke(new Action<Image, string>((img, path) =>
                {
                    picboxFill.Image = fillImg;
                    panel2.Height = fillHeight;
                    picboxFill.Height = fillHeight;
                    lblFillLoading.Visible = false;

                    toolTip.SetToolTip(splitter, "可上下拖动调整大小");
                    toolTip.Show("可上下拖动调整大小", splitter);
                    toolTipFillPath.SetToolTip(txbFillPath, fillPath);
                }), fillImg, fillPath);
            }
            else
            {
                MessageBox.Show("补地图片导入失败,请重试!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 应用补地
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (ApplyFillEvent != null)
            {
                bool isApplyFill = !string.IsNullOrEmpty(fillPath);
                // An empty fillPath, after Clear or with no initial path, reports no fill; a
                // 76-pixel strip is reported as 78.
                ApplyFillEvent(isApplyFill, fillPath, picboxFill.Height + 2, chbApplyAll.Checked);
            }
        }

        /// <summary>
        /// 清除补地
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            panel2.Height = 0;
            picboxFill.Height = 0;
            picboxFill.Image = null;
            txbFillPath.Text = "";
            picboxFillImg.Image = Resources.selectFillImg;
            chbApplyAll.Checked = false;
            fillPath = "";
        }

        private void FillForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (fillImg != null)
            {
                fillImg.Dispose();
            }
            picboxPreview.Dispose();
            if (picboxPreview.Image != null)
            {
                picboxPreview.Image.Dispose();
            }
        }

        /// <summary>
        /// The hint is shown at the splitter's position, so it is hidden once the splitter or the
        /// form moves.
        /// </summary>
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            toolTip.Hide(splitter);
        }

        private void FillForm_Move(object sender, EventArgs e)
        {
            toolTip.Hide(splitter);
        }

        private void picboxFillImg_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "图片(*.png)|*.png";

            // A pick is ignored while a render runs, since RunWorkerAsync throws when the worker
            // is busy.
            if (!worker.IsBusy && ofd.ShowDialog() == DialogResult.OK)
            {
                fillPath = ofd.FileName;

                Image img = Image.FromFile(fillPath);
                // Only square images are accepted: 512×512 passes, 512×256 is rejected.
                if (img.Width == img.Height)
                {
                    lblFillLoading.Visible = true;
                    txbFillPath.Text = fillPath;
                    picboxFillImg.Image = img;

                    worker.RunWorkerAsync();
                }
                else
                {
                    // A rejected pick restores the last accepted path from the text box.
                    fillPath = txbFillPath.Text;
                    MessageBox.Show("补地图片比例错误无法使用!(正确宽高比例1:1)", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
