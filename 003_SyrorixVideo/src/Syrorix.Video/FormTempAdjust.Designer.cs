namespace Syrorix.Video
{
    partial class FormTempAdjust
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groBoxPreview = new System.Windows.Forms.GroupBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.picboxPreview = new System.Windows.Forms.PictureBox();
            this.lblBrightness = new System.Windows.Forms.Label();
            this.trbarBrightness = new System.Windows.Forms.TrackBar();
            this.txbBrightness = new System.Windows.Forms.TextBox();
            this.txbContrast = new System.Windows.Forms.TextBox();
            this.trBarContrast = new System.Windows.Forms.TrackBar();
            this.lblContrast = new System.Windows.Forms.Label();
            this.txbSaturation = new System.Windows.Forms.TextBox();
            this.trBarSaturation = new System.Windows.Forms.TrackBar();
            this.lblSaturation = new System.Windows.Forms.Label();
            this.chbAuto = new System.Windows.Forms.CheckBox();
            this.txbShadow = new System.Windows.Forms.TextBox();
            this.trBarShadow = new System.Windows.Forms.TrackBar();
            this.lblShadow = new System.Windows.Forms.Label();
            this.txbHighlight = new System.Windows.Forms.TextBox();
            this.trBarHighlight = new System.Windows.Forms.TrackBar();
            this.lblHighlight = new System.Windows.Forms.Label();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picboxPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbarBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarSaturation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarShadow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarHighlight)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groBoxPreview
            // 
            this.groBoxPreview.BackColor = System.Drawing.Color.Transparent;
            this.groBoxPreview.Controls.Add(this.lblLoading);
            this.groBoxPreview.Controls.Add(this.picboxPreview);
            this.groBoxPreview.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groBoxPreview.ForeColor = System.Drawing.Color.White;
            this.groBoxPreview.Location = new System.Drawing.Point(12, 12);
            this.groBoxPreview.Name = "groBoxPreview";
            this.groBoxPreview.Size = new System.Drawing.Size(411, 222);
            this.groBoxPreview.TabIndex = 20;
            this.groBoxPreview.TabStop = false;
            this.groBoxPreview.Text = "预览图";
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLoading.Image = global::Syrorix.Video.Properties.Resources.load;
            this.lblLoading.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblLoading.Location = new System.Drawing.Point(138, 43);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(134, 134);
            this.lblLoading.TabIndex = 67;
            // 
            // picboxPreview
            // 
            this.picboxPreview.BackColor = System.Drawing.Color.Black;
            this.picboxPreview.Location = new System.Drawing.Point(5, 14);
            this.picboxPreview.Name = "picboxPreview";
            this.picboxPreview.Size = new System.Drawing.Size(400, 200);
            this.picboxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picboxPreview.TabIndex = 0;
            this.picboxPreview.TabStop = false;
            // 
            // lblBrightness
            // 
            this.lblBrightness.AutoSize = true;
            this.lblBrightness.ForeColor = System.Drawing.Color.White;
            this.lblBrightness.Location = new System.Drawing.Point(27, 35);
            this.lblBrightness.Name = "lblBrightness";
            this.lblBrightness.Size = new System.Drawing.Size(35, 12);
            this.lblBrightness.TabIndex = 21;
            this.lblBrightness.Text = "亮度:";
            // 
            // trbarBrightness
            // 
            this.trbarBrightness.Location = new System.Drawing.Point(85, 31);
            this.trbarBrightness.Maximum = 100;
            this.trbarBrightness.Name = "trbarBrightness";
            this.trbarBrightness.Size = new System.Drawing.Size(243, 45);
            this.trbarBrightness.TabIndex = 22;
            this.trbarBrightness.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbarBrightness.Value = 50;
            this.trbarBrightness.Scroll += new System.EventHandler(this.trbarBrightness_Scroll);
            // 
            // txbBrightness
            // 
            this.txbBrightness.Location = new System.Drawing.Point(334, 32);
            this.txbBrightness.Name = "txbBrightness";
            this.txbBrightness.Size = new System.Drawing.Size(61, 21);
            this.txbBrightness.TabIndex = 23;
            // 
            // txbContrast
            // 
            this.txbContrast.Location = new System.Drawing.Point(334, 69);
            this.txbContrast.Name = "txbContrast";
            this.txbContrast.Size = new System.Drawing.Size(61, 21);
            this.txbContrast.TabIndex = 26;
            // 
            // trBarContrast
            // 
            this.trBarContrast.Location = new System.Drawing.Point(85, 68);
            this.trBarContrast.Maximum = 200;
            this.trBarContrast.Name = "trBarContrast";
            this.trBarContrast.Size = new System.Drawing.Size(243, 45);
            this.trBarContrast.TabIndex = 25;
            this.trBarContrast.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trBarContrast.Value = 100;
            this.trBarContrast.Scroll += new System.EventHandler(this.trBarContrast_Scroll);
            // 
            // lblContrast
            // 
            this.lblContrast.AutoSize = true;
            this.lblContrast.ForeColor = System.Drawing.Color.White;
            this.lblContrast.Location = new System.Drawing.Point(27, 72);
            this.lblContrast.Name = "lblContrast";
            this.lblContrast.Size = new System.Drawing.Size(47, 12);
            this.lblContrast.TabIndex = 24;
            this.lblContrast.Text = "对比度:";
            // 
            // txbSaturation
            // 
            this.txbSaturation.Location = new System.Drawing.Point(334, 106);
            this.txbSaturation.Name = "txbSaturation";
            this.txbSaturation.Size = new System.Drawing.Size(61, 21);
            this.txbSaturation.TabIndex = 29;
            // 
            // trBarSaturation
            // 
            this.trBarSaturation.Location = new System.Drawing.Point(85, 105);
            this.trBarSaturation.Maximum = 200;
            this.trBarSaturation.Name = "trBarSaturation";
            this.trBarSaturation.Size = new System.Drawing.Size(243, 45);
            this.trBarSaturation.TabIndex = 28;
            this.trBarSaturation.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trBarSaturation.Value = 100;
            this.trBarSaturation.Scroll += new System.EventHandler(this.trBarSaturation_Scroll);
            // 
            // lblSaturation
            // 
            this.lblSaturation.AutoSize = true;
            this.lblSaturation.ForeColor = System.Drawing.Color.White;
            this.lblSaturation.Location = new System.Drawing.Point(27, 109);
            this.lblSaturation.Name = "lblSaturation";
            this.lblSaturation.Size = new System.Drawing.Size(47, 12);
            this.lblSaturation.TabIndex = 27;
            this.lblSaturation.Text = "饱和度:";
            // 
            // chbAuto
            // 
            this.chbAuto.AutoSize = true;
            this.chbAuto.Checked = true;
            this.chbAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbAuto.ForeColor = System.Drawing.Color.White;
            this.chbAuto.Location = new System.Drawing.Point(38, 134);
            this.chbAuto.Name = "chbAuto";
            this.chbAuto.Size = new System.Drawing.Size(48, 16);
            this.chbAuto.TabIndex = 30;
            this.chbAuto.Text = "自动";
            this.chbAuto.UseVisualStyleBackColor = true;
            this.chbAuto.CheckedChanged += new System.EventHandler(this.chbAuto_CheckedChanged);
            // 
            // txbShadow
            // 
            this.txbShadow.Enabled = false;
            this.txbShadow.Location = new System.Drawing.Point(334, 157);
            this.txbShadow.Name = "txbShadow";
            this.txbShadow.Size = new System.Drawing.Size(61, 21);
            this.txbShadow.TabIndex = 33;
            // 
            // trBarShadow
            // 
            this.trBarShadow.Enabled = false;
            this.trBarShadow.Location = new System.Drawing.Point(85, 156);
            this.trBarShadow.Maximum = 200;
            this.trBarShadow.Name = "trBarShadow";
            this.trBarShadow.Size = new System.Drawing.Size(243, 45);
            this.trBarShadow.TabIndex = 32;
            this.trBarShadow.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trBarShadow.Value = 200;
            this.trBarShadow.Scroll += new System.EventHandler(this.trBarShadow_Scroll);
            // 
            // lblShadow
            // 
            this.lblShadow.AutoSize = true;
            this.lblShadow.ForeColor = System.Drawing.Color.White;
            this.lblShadow.Location = new System.Drawing.Point(27, 160);
            this.lblShadow.Name = "lblShadow";
            this.lblShadow.Size = new System.Drawing.Size(59, 12);
            this.lblShadow.TabIndex = 31;
            this.lblShadow.Text = "提升阴影:";
            // 
            // txbHighlight
            // 
            this.txbHighlight.Enabled = false;
            this.txbHighlight.Location = new System.Drawing.Point(334, 194);
            this.txbHighlight.Name = "txbHighlight";
            this.txbHighlight.Size = new System.Drawing.Size(61, 21);
            this.txbHighlight.TabIndex = 36;
            // 
            // trBarHighlight
            // 
            this.trBarHighlight.Enabled = false;
            this.trBarHighlight.Location = new System.Drawing.Point(85, 193);
            this.trBarHighlight.Maximum = 200;
            this.trBarHighlight.Name = "trBarHighlight";
            this.trBarHighlight.Size = new System.Drawing.Size(243, 45);
            this.trBarHighlight.TabIndex = 35;
            this.trBarHighlight.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trBarHighlight.Value = 200;
            this.trBarHighlight.Scroll += new System.EventHandler(this.trBarHighlight_Scroll);
            // 
            // lblHighlight
            // 
            this.lblHighlight.AutoSize = true;
            this.lblHighlight.ForeColor = System.Drawing.Color.White;
            this.lblHighlight.Location = new System.Drawing.Point(27, 197);
            this.lblHighlight.Name = "lblHighlight";
            this.lblHighlight.Size = new System.Drawing.Size(59, 12);
            this.lblHighlight.TabIndex = 34;
            this.lblHighlight.Text = "减少高光:";
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(238, 500);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPreview.TabIndex = 37;
            this.btnPreview.Text = "预览";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(329, 500);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 37;
            this.btnApply.Text = "应用";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblBrightness);
            this.groupBox1.Controls.Add(this.trbarBrightness);
            this.groupBox1.Controls.Add(this.txbHighlight);
            this.groupBox1.Controls.Add(this.txbBrightness);
            this.groupBox1.Controls.Add(this.trBarHighlight);
            this.groupBox1.Controls.Add(this.lblContrast);
            this.groupBox1.Controls.Add(this.lblHighlight);
            this.groupBox1.Controls.Add(this.trBarContrast);
            this.groupBox1.Controls.Add(this.txbShadow);
            this.groupBox1.Controls.Add(this.txbContrast);
            this.groupBox1.Controls.Add(this.trBarShadow);
            this.groupBox1.Controls.Add(this.lblSaturation);
            this.groupBox1.Controls.Add(this.lblShadow);
            this.groupBox1.Controls.Add(this.trBarSaturation);
            this.groupBox1.Controls.Add(this.chbAuto);
            this.groupBox1.Controls.Add(this.txbSaturation);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(10, 247);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(413, 242);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(23, 247);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(48, 16);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "启用";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // FormTempAdjust
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GrayText;
            this.ClientSize = new System.Drawing.Size(433, 536);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.groBoxPreview);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(449, 574);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(449, 574);
            this.Name = "FormTempAdjust";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "模版参数调节";
            this.Load += new System.EventHandler(this.FormTempAdjust_Load);
            this.groBoxPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picboxPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbarBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarSaturation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarShadow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trBarHighlight)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picboxPreview;
        private System.Windows.Forms.GroupBox groBoxPreview;
        private System.Windows.Forms.Label lblBrightness;
        private System.Windows.Forms.TrackBar trbarBrightness;
        private System.Windows.Forms.TextBox txbBrightness;
        private System.Windows.Forms.TextBox txbContrast;
        private System.Windows.Forms.TrackBar trBarContrast;
        private System.Windows.Forms.Label lblContrast;
        private System.Windows.Forms.TextBox txbSaturation;
        private System.Windows.Forms.TrackBar trBarSaturation;
        private System.Windows.Forms.Label lblSaturation;
        private System.Windows.Forms.CheckBox chbAuto;
        private System.Windows.Forms.TextBox txbShadow;
        private System.Windows.Forms.TrackBar trBarShadow;
        private System.Windows.Forms.Label lblShadow;
        private System.Windows.Forms.TextBox txbHighlight;
        private System.Windows.Forms.TrackBar trBarHighlight;
        private System.Windows.Forms.Label lblHighlight;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
