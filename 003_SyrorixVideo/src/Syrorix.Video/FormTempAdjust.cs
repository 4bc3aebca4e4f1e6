/*
 * Edits the tonal settings of a template file and previews them. On load, the stored values are
 * read into tonalEntity and mapped onto the track bars and text boxes.
 * CommonOperation.ChangePtSize makes a working copy at previewTempPath, and a BackgroundWorker
 * renders a preview stitch from that copy. Preview and Apply both parse the text boxes back into
 * tonalEntity and save it to the copy, which is why the scroll handlers only rewrite text. Apply
 * then replaces tempPath with a converted copy of the working file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.Base;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video
{
    public partial class FormTempAdjust : Form
    {
        private TonalEntity tonalEntity;
        private string tempPath;
        private string previewTempPath;
        private StitchType stitchType;

        StitchOperation stitchOper = new StitchOperation();

        public FormTempAdjust(string path, string previewPath, StitchType sType)
        {
            InitializeComponent();
            // Reparenting makes the label's Location relative to picboxPreview, and its
            // transparent background then shows the preview image behind the loading graphic.
            lblLoading.Parent = picboxPreview;

            tempPath = path;
            previewTempPath = previewPath;
            stitchType = sType;
        }

        private void FormTempAdjust_Load(object sender, EventArgs e)
        {
            // Fixes the culture so the decimal text written into the boxes here matches what
            // decimal.Parse expects in SaveTemp.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            tonalEntity = TempOperation.LoadTempInfo(tempPath);

            // Brightness maps onto the 0..100 bar as value*100, so 0.5 gives 50. If a stored value
            // maps outside a bar's range, setting TrackBar.Value throws.
            trbarBrightness.Value = Convert.ToInt32(tonalEntity.Brightness * 100);
            txbBrightness.Text = tonalEntity.Brightness.ToString();

            // Contrast and saturation are offset by 100 on a 0..200 bar, so 0.25 gives 125 and -1
            // gives 0.
            trBarContrast.Value = Convert.ToInt32(tonalEntity.Contrast * 100 + 100);
            txbContrast.Text = tonalEntity.Contrast.ToString();

            trBarSaturation.Value = Convert.ToInt32(tonalEntity.Saturation * 100 + 100);
            txbSaturation.Text = tonalEntity.Saturation.ToString();

            // Shadow and highlight scale by 10 on a 0..200 bar, so 15.5 gives 155.
            trBarShadow.Value = Convert.ToInt32(tonalEntity.Shadow *10);
            txbShadow.Text = tonalEntity.Shadow.ToString();

            trBarHighlight.Value = Convert.ToInt32(tonalEntity.Highlight * 10);
            txbHighlight.Text = tonalEntity.Highlight.ToString();

            // Changing Checked raises CheckedChanged, so the enabled state of the manual controls
            // and of groupBox1 follows the stored flags.
            chbAuto.Checked = tonalEntity.IsAuto;
            checkBox1.Checked = tonalEntity.IsStart;

            // Without the working copy there is nothing to preview or save into, so the form
            // closes before any worker exists.
            if (!CommonOperation.ChangePtSize(tempPath, previewTempPath, 1000, 400, true, false))
            {
                MessageBox.Show("模板加载失败!请关闭窗口尝试重新加载", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }

            previewWorker = new BackgroundWorker();
            previewWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            previewWorker.RunWorkerAsync();
        }

        BackgroundWorker previewWorker = null;

        /// <summary>
        /// Runs off the UI thread. ShowPreview marshals every control update back through
        /// BeginInvoke.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");

            string resultPt = stitchOper.PreviewStitch(previewTempPath, stitchType, 7);

            ShowPreview(resultPt);
        }

        /// <summary>
        /// The file is copied into a MemoryStream so its handle is released at once. The
        /// MemoryStream stays undisposed because Image.FromStream needs its stream for the image's
        /// lifetime. A null or empty path leaves the preview blank but still enables Apply.
        /// </summary>
        private void ShowPreview(string filePath)
        {
            try
            {
                Image img = null;
                if (!string.IsNullOrEmpty(filePath))
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        MemoryStream ms = new MemoryStream();
                        fs.CopyTo(ms);
                        img = Image.FromStream(ms);
                        fs.Close();
                        fs.Dispose();
                    }
                }

                this.BeginInvoke(new Action<Image>(bb => 
                {
                    picboxPreview.Image = img;
                    lblLoading.Visible = false;
                    btnApply.Enabled = true;
                }), img);
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show("预览图加载失败!请关闭窗口尝试重新加载", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnPreview.Enabled = false;
                    btnApply.Enabled = false;
                }));
            }
        }

        /// <summary>
        /// Skipped while a render is running or when a text box fails to parse. The old image is
        /// disposed before it is cleared, so its memory is released.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (!previewWorker.IsBusy && SaveTemp())
            {
                btnApply.Enabled = false;
                if (picboxPreview.Image != null)
                {
                    picboxPreview.Image.Dispose();
                }
                picboxPreview.Image = null;
                lblLoading.Visible = true;
                previewWorker.RunWorkerAsync();
            }
        }

        private void trbarBrightness_Scroll(object sender, EventArgs e)
        {
            // Divides by Maximum and rounds to 2 places, so a bar value of 37 shows 0.37.
            txbBrightness.Text = Decimal.Round(Convert.ToDecimal(trbarBrightness.Value) / Convert.ToDecimal(trbarBrightness.Maximum), 2).ToString();
        }

        private void trBarContrast_Scroll(object sender, EventArgs e)
        {
            // Removes the 100 offset, so 150 shows 0.5 and 40 shows -0.6.
            txbContrast.Text = Decimal.Round(Convert.ToDecimal(trBarContrast.Value - 100) / 100, 2).ToString();
        }

        private void trBarSaturation_Scroll(object sender, EventArgs e)
        {
            txbSaturation.Text = Decimal.Round(Convert.ToDecimal(trBarSaturation.Value - 100) / 100, 2).ToString();
        }

        /// <summary>
        /// Automatic mode locks the shadow and highlight controls. Unchecking it unlocks them.
        /// </summary>
        private void chbAuto_CheckedChanged(object sender, EventArgs e)
        {
            SetEnabled(!chbAuto.Checked);
        }

        private void SetEnabled(bool enabled)
        {
            trBarHighlight.Enabled = enabled;
            txbHighlight.Enabled = enabled;
            trBarShadow.Enabled = enabled;
            txbShadow.Enabled = enabled;
        }

        private void trBarShadow_Scroll(object sender, EventArgs e)
        {
            // Divides by 10 to 1 place, so 155 shows 15.5.
            txbShadow.Text = Decimal.Round(Convert.ToDecimal(trBarShadow.Value) / 10, 1).ToString();
        }

        private void trBarHighlight_Scroll(object sender, EventArgs e)
        {
            txbHighlight.Text = Decimal.Round(Convert.ToDecimal(trBarHighlight.Value) / 10, 1).ToString();
        }

        /// <summary>
        /// Clicking this button already carries DialogResult.OK. Setting None on failure keeps the
        /// dialog open.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (!SaveTemp())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // The working copy is converted back to the original location with the size arguments
            // reversed from Load.
            File.Delete(tempPath);
            if (!CommonOperation.ChangePtSize(previewTempPath, tempPath, 400, 1000, true, false))
            {
                MessageBox.Show("模板保存失败!请重试", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }
            this.Close();
        }

        /// <summary>
        /// The fields are assigned in order, so a parse failure leaves the earlier fields updated
        /// in memory and the file unwritten. Only previewTempPath is written here.
        /// </summary>
        private bool SaveTemp()
        {
            try
            {
                tonalEntity.Brightness = decimal.Parse(txbBrightness.Text);
                tonalEntity.Contrast = decimal.Parse(txbContrast.Text);
                tonalEntity.Highlight = decimal.Parse(txbHighlight.Text);
                tonalEntity.IsAuto = chbAuto.Checked;
                tonalEntity.Saturation = decimal.Parse(txbSaturation.Text);
                tonalEntity.Shadow = decimal.Parse(txbShadow.Text);
                tonalEntity.IsStart = checkBox1.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show("参数格式错误!请输入数字", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            TempOperation.SaveTemp(previewTempPath, tonalEntity);
            return true;
        }

        /// <summary>
        /// One flag enables or disables every adjustment control inside groupBox1 at once.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                groupBox1.Enabled = true;
            }
            else
            {
                groupBox1.Enabled = false;
            }
        }
    }
}
