namespace Syrorix.Video
{
    partial class FormVideoMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVideoMain));
            this.groupBoxVideo1 = new System.Windows.Forms.GroupBox();
            this.labelVideo1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBoxVideo2 = new System.Windows.Forms.GroupBox();
            this.labelVideo2 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.groupBoxVideo4 = new System.Windows.Forms.GroupBox();
            this.labelVideo4 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.groupBoxVideo3 = new System.Windows.Forms.GroupBox();
            this.labelVideo3 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.groupBoxVideo6 = new System.Windows.Forms.GroupBox();
            this.labelVideo6 = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.groupBoxVideo5 = new System.Windows.Forms.GroupBox();
            this.labelVideo5 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.pictureBoxEffectChart = new PictureControl();
            this.groupBoxSet = new System.Windows.Forms.GroupBox();
            this.buttonUseTemp = new System.Windows.Forms.Button();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.cmbCode = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnTempList = new System.Windows.Forms.Button();
            this.lblCode = new System.Windows.Forms.Label();
            this.btnTempAdjust = new System.Windows.Forms.Button();
            this.labelPro = new System.Windows.Forms.Label();
            this.cmbBitRate = new System.Windows.Forms.ComboBox();
            this.cmbResolution = new System.Windows.Forms.ComboBox();
            this.progressBarOut = new System.Windows.Forms.ProgressBar();
            this.buttonTemplate = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.comboboxTemplate = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblPreviewTime = new System.Windows.Forms.Label();
            this.lblStarTime = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lblPreview = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.trackBarPreview = new System.Windows.Forms.TrackBar();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.trackBarEnd = new System.Windows.Forms.TrackBar();
            this.trackBarStart = new System.Windows.Forms.TrackBar();
            this.label19 = new System.Windows.Forms.Label();
            this.buttonOutPath = new System.Windows.Forms.Button();
            this.textBoxOutPath = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBoxSyn = new System.Windows.Forms.GroupBox();
            this.numericUpDownVideo6 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo6 = new System.Windows.Forms.TextBox();
            this.buttonVideo6 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDownVideo5 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo5 = new System.Windows.Forms.TextBox();
            this.buttonSync = new System.Windows.Forms.Button();
            this.buttonVideo5 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownVideo4 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo4 = new System.Windows.Forms.TextBox();
            this.buttonVideo4 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownVideo3 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo3 = new System.Windows.Forms.TextBox();
            this.buttonVideo3 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownVideo2 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo2 = new System.Windows.Forms.TextBox();
            this.buttonVideo2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownVideo1 = new System.Windows.Forms.NumericUpDown();
            this.textBoxVideo1 = new System.Windows.Forms.TextBox();
            this.buttonVideo1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.workLab = new System.Windows.Forms.Label();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.textBoxIndex = new System.Windows.Forms.TextBox();
            this.groupBoxVideo = new System.Windows.Forms.GroupBox();
            this.labelAllCount = new System.Windows.Forms.Label();
            this.buttonGo = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonLast = new System.Windows.Forms.Button();
            this.buttonFirst = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.checkBoxVideo = new System.Windows.Forms.CheckBox();
            this.buttonVideo = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.chbShutdown = new System.Windows.Forms.CheckBox();
            this.btnFill = new System.Windows.Forms.Button();
            this.groupBoxVideo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBoxVideo2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.groupBoxVideo4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.groupBoxVideo3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.groupBoxVideo6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.groupBoxVideo5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.groupBox7.SuspendLayout();
            this.groupBoxSet.SuspendLayout();
            this.groupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarStart)).BeginInit();
            this.groupBoxSyn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo1)).BeginInit();
            this.groupBoxVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxVideo1
            // 
            this.groupBoxVideo1.Controls.Add(this.labelVideo1);
            this.groupBoxVideo1.Controls.Add(this.pictureBox1);
            this.groupBoxVideo1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo1.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo1.Location = new System.Drawing.Point(8, 7);
            this.groupBoxVideo1.Name = "groupBoxVideo1";
            this.groupBoxVideo1.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo1.TabIndex = 0;
            this.groupBoxVideo1.TabStop = false;
            this.groupBoxVideo1.Text = "视频1";
            // 
            // labelVideo1
            // 
            this.labelVideo1.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo1.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo1.Location = new System.Drawing.Point(105, 83);
            this.labelVideo1.Name = "labelVideo1";
            this.labelVideo1.Size = new System.Drawing.Size(36, 36);
            this.labelVideo1.TabIndex = 67;
            this.labelVideo1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Location = new System.Drawing.Point(5, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(236, 177);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // groupBoxVideo2
            // 
            this.groupBoxVideo2.Controls.Add(this.labelVideo2);
            this.groupBoxVideo2.Controls.Add(this.pictureBox2);
            this.groupBoxVideo2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo2.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo2.Location = new System.Drawing.Point(264, 7);
            this.groupBoxVideo2.Name = "groupBoxVideo2";
            this.groupBoxVideo2.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo2.TabIndex = 14;
            this.groupBoxVideo2.TabStop = false;
            this.groupBoxVideo2.Text = "视频2";
            // 
            // labelVideo2
            // 
            this.labelVideo2.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo2.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo2.Location = new System.Drawing.Point(103, 82);
            this.labelVideo2.Name = "labelVideo2";
            this.labelVideo2.Size = new System.Drawing.Size(36, 36);
            this.labelVideo2.TabIndex = 68;
            this.labelVideo2.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Black;
            this.pictureBox2.Location = new System.Drawing.Point(5, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(236, 177);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // groupBoxVideo4
            // 
            this.groupBoxVideo4.Controls.Add(this.labelVideo4);
            this.groupBoxVideo4.Controls.Add(this.pictureBox4);
            this.groupBoxVideo4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo4.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo4.Location = new System.Drawing.Point(264, 217);
            this.groupBoxVideo4.Name = "groupBoxVideo4";
            this.groupBoxVideo4.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo4.TabIndex = 16;
            this.groupBoxVideo4.TabStop = false;
            this.groupBoxVideo4.Text = "视频4";
            // 
            // labelVideo4
            // 
            this.labelVideo4.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo4.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo4.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo4.Location = new System.Drawing.Point(103, 84);
            this.labelVideo4.Name = "labelVideo4";
            this.labelVideo4.Size = new System.Drawing.Size(36, 36);
            this.labelVideo4.TabIndex = 70;
            this.labelVideo4.Visible = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Black;
            this.pictureBox4.Location = new System.Drawing.Point(5, 15);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(236, 177);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 0;
            this.pictureBox4.TabStop = false;
            // 
            // groupBoxVideo3
            // 
            this.groupBoxVideo3.Controls.Add(this.labelVideo3);
            this.groupBoxVideo3.Controls.Add(this.pictureBox3);
            this.groupBoxVideo3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo3.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo3.Location = new System.Drawing.Point(8, 217);
            this.groupBoxVideo3.Name = "groupBoxVideo3";
            this.groupBoxVideo3.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo3.TabIndex = 15;
            this.groupBoxVideo3.TabStop = false;
            this.groupBoxVideo3.Text = "视频3";
            // 
            // labelVideo3
            // 
            this.labelVideo3.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo3.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo3.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo3.Location = new System.Drawing.Point(105, 83);
            this.labelVideo3.Name = "labelVideo3";
            this.labelVideo3.Size = new System.Drawing.Size(36, 36);
            this.labelVideo3.TabIndex = 69;
            this.labelVideo3.Visible = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Black;
            this.pictureBox3.Location = new System.Drawing.Point(4, 15);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(236, 177);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // groupBoxVideo6
            // 
            this.groupBoxVideo6.Controls.Add(this.labelVideo6);
            this.groupBoxVideo6.Controls.Add(this.pictureBox6);
            this.groupBoxVideo6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo6.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo6.Location = new System.Drawing.Point(264, 426);
            this.groupBoxVideo6.Name = "groupBoxVideo6";
            this.groupBoxVideo6.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo6.TabIndex = 18;
            this.groupBoxVideo6.TabStop = false;
            this.groupBoxVideo6.Text = "视频6";
            // 
            // labelVideo6
            // 
            this.labelVideo6.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo6.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo6.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo6.Location = new System.Drawing.Point(103, 85);
            this.labelVideo6.Name = "labelVideo6";
            this.labelVideo6.Size = new System.Drawing.Size(36, 36);
            this.labelVideo6.TabIndex = 72;
            this.labelVideo6.Visible = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.Color.Black;
            this.pictureBox6.Location = new System.Drawing.Point(4, 15);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(236, 177);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox6.TabIndex = 0;
            this.pictureBox6.TabStop = false;
            // 
            // groupBoxVideo5
            // 
            this.groupBoxVideo5.Controls.Add(this.labelVideo5);
            this.groupBoxVideo5.Controls.Add(this.pictureBox5);
            this.groupBoxVideo5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo5.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo5.Location = new System.Drawing.Point(8, 426);
            this.groupBoxVideo5.Name = "groupBoxVideo5";
            this.groupBoxVideo5.Size = new System.Drawing.Size(246, 199);
            this.groupBoxVideo5.TabIndex = 17;
            this.groupBoxVideo5.TabStop = false;
            this.groupBoxVideo5.Text = "视频5";
            // 
            // labelVideo5
            // 
            this.labelVideo5.BackColor = System.Drawing.Color.Transparent;
            this.labelVideo5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo5.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.labelVideo5.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelVideo5.Location = new System.Drawing.Point(105, 83);
            this.labelVideo5.Name = "labelVideo5";
            this.labelVideo5.Size = new System.Drawing.Size(36, 36);
            this.labelVideo5.TabIndex = 71;
            this.labelVideo5.Visible = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Black;
            this.pictureBox5.Location = new System.Drawing.Point(4, 15);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(236, 177);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 0;
            this.pictureBox5.TabStop = false;
            // 
            // groupBox7
            // 
            this.groupBox7.BackColor = System.Drawing.Color.Transparent;
            this.groupBox7.Controls.Add(this.pictureBoxEffectChart);
            this.groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox7.ForeColor = System.Drawing.Color.White;
            this.groupBox7.Location = new System.Drawing.Point(519, 7);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(826, 417);
            this.groupBox7.TabIndex = 19;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "效果图";
            // 
            // pictureBoxEffectChart
            // 
            this.pictureBoxEffectChart.Image = null;
            this.pictureBoxEffectChart.ImagePath = null;
            this.pictureBoxEffectChart.LoadingIco = false;
            this.pictureBoxEffectChart.Location = new System.Drawing.Point(9, 11);
            this.pictureBoxEffectChart.Name = "pictureBoxEffectChart";
            this.pictureBoxEffectChart.Size = new System.Drawing.Size(806, 403);
            this.pictureBoxEffectChart.TabIndex = 0;
            // 
            // groupBoxSet
            // 
            this.groupBoxSet.Controls.Add(this.buttonUseTemp);
            this.groupBoxSet.Controls.Add(this.cmbCode);
            this.groupBoxSet.Controls.Add(this.btnTempList);
            this.groupBoxSet.Controls.Add(this.lblCode);
            this.groupBoxSet.Controls.Add(this.btnTempAdjust);
            this.groupBoxSet.Controls.Add(this.labelPro);
            this.groupBoxSet.Controls.Add(this.cmbBitRate);
            this.groupBoxSet.Controls.Add(this.cmbResolution);
            this.groupBoxSet.Controls.Add(this.progressBarOut);
            this.groupBoxSet.Controls.Add(this.buttonTemplate);
            this.groupBoxSet.Controls.Add(this.label9);
            this.groupBoxSet.Controls.Add(this.label20);
            this.groupBoxSet.Controls.Add(this.comboboxTemplate);
            this.groupBoxSet.Controls.Add(this.label15);
            this.groupBoxSet.Controls.Add(this.groupBox12);
            this.groupBoxSet.Controls.Add(this.label19);
            this.groupBoxSet.Controls.Add(this.buttonOutPath);
            this.groupBoxSet.Controls.Add(this.textBoxOutPath);
            this.groupBoxSet.Controls.Add(this.label18);
            this.groupBoxSet.Controls.Add(this.label16);
            this.groupBoxSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxSet.ForeColor = System.Drawing.Color.White;
            this.groupBoxSet.Location = new System.Drawing.Point(744, 427);
            this.groupBoxSet.Name = "groupBoxSet";
            this.groupBoxSet.Size = new System.Drawing.Size(601, 251);
            this.groupBoxSet.TabIndex = 42;
            this.groupBoxSet.TabStop = false;
            this.groupBoxSet.Text = "输出设置";
            // 
            // buttonUseTemp
            // 
            this.buttonUseTemp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonUseTemp.ForeColor = System.Drawing.Color.Black;
            this.buttonUseTemp.Location = new System.Drawing.Point(258, 133);
            this.buttonUseTemp.Name = "buttonUseTemp";
            this.buttonUseTemp.Size = new System.Drawing.Size(104, 23);
            this.buttonUseTemp.TabIndex = 78;
            this.buttonUseTemp.Text = "添加到分段模板";
            this.buttonUseTemp.UseVisualStyleBackColor = true;
            this.buttonUseTemp.Click += new System.EventHandler(this.buttonUseTemp_Click);
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModel.Enabled = false;
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Items.AddRange(new object[] {
            "PTGUI",
            "自身",
            "高速拼接"});
            this.comboBoxModel.Location = new System.Drawing.Point(814, 561);
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.Size = new System.Drawing.Size(103, 20);
            this.comboBoxModel.TabIndex = 74;
            // 
            // cmbCode
            // 
            this.cmbCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCode.FormattingEnabled = true;
            this.cmbCode.Items.AddRange(new object[] {
            "动态码率",
            "额定码率"});
            this.cmbCode.Location = new System.Drawing.Point(361, 162);
            this.cmbCode.Name = "cmbCode";
            this.cmbCode.Size = new System.Drawing.Size(78, 20);
            this.cmbCode.TabIndex = 77;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(755, 565);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 73;
            this.label10.Text = "拼合方式：";
            // 
            // btnTempList
            // 
            this.btnTempList.ForeColor = System.Drawing.Color.Black;
            this.btnTempList.Location = new System.Drawing.Point(366, 133);
            this.btnTempList.Name = "btnTempList";
            this.btnTempList.Size = new System.Drawing.Size(97, 23);
            this.btnTempList.TabIndex = 51;
            this.btnTempList.Text = "分段模板列表";
            this.btnTempList.UseVisualStyleBackColor = true;
            this.btnTempList.Click += new System.EventHandler(this.btnTempList_Click);
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(327, 166);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(41, 12);
            this.lblCode.TabIndex = 76;
            this.lblCode.Text = "编码：";
            // 
            // btnTempAdjust
            // 
            this.btnTempAdjust.Enabled = false;
            this.btnTempAdjust.ForeColor = System.Drawing.Color.Black;
            this.btnTempAdjust.Location = new System.Drawing.Point(179, 133);
            this.btnTempAdjust.Name = "btnTempAdjust";
            this.btnTempAdjust.Size = new System.Drawing.Size(75, 23);
            this.btnTempAdjust.TabIndex = 51;
            this.btnTempAdjust.Text = "模板调节";
            this.btnTempAdjust.UseVisualStyleBackColor = true;
            this.btnTempAdjust.Click += new System.EventHandler(this.btnTempAdjust_Click);
            // 
            // labelPro
            // 
            this.labelPro.AutoSize = true;
            this.labelPro.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.labelPro.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelPro.ForeColor = System.Drawing.Color.Black;
            this.labelPro.Location = new System.Drawing.Point(310, 222);
            this.labelPro.Name = "labelPro";
            this.labelPro.Size = new System.Drawing.Size(40, 12);
            this.labelPro.TabIndex = 75;
            this.labelPro.Text = "0.00%";
            // 
            // cmbBitRate
            // 
            this.cmbBitRate.FormattingEnabled = true;
            this.cmbBitRate.Items.AddRange(new object[] {
            "24000",
            "12000",
            "8000"});
            this.cmbBitRate.Location = new System.Drawing.Point(481, 162);
            this.cmbBitRate.Name = "cmbBitRate";
            this.cmbBitRate.Size = new System.Drawing.Size(60, 20);
            this.cmbBitRate.TabIndex = 74;
            this.cmbBitRate.Visible = false;
            this.cmbBitRate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbBitRate_KeyDown);
            // 
            // cmbResolution
            // 
            this.cmbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResolution.FormattingEnabled = true;
            this.cmbResolution.Location = new System.Drawing.Point(228, 162);
            this.cmbResolution.Name = "cmbResolution";
            this.cmbResolution.Size = new System.Drawing.Size(92, 20);
            this.cmbResolution.TabIndex = 73;
            // 
            // progressBarOut
            // 
            this.progressBarOut.Location = new System.Drawing.Point(70, 217);
            this.progressBarOut.Name = "progressBarOut";
            this.progressBarOut.Size = new System.Drawing.Size(520, 23);
            this.progressBarOut.TabIndex = 65;
            // 
            // buttonTemplate
            // 
            this.buttonTemplate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonTemplate.ForeColor = System.Drawing.Color.Black;
            this.buttonTemplate.Location = new System.Drawing.Point(466, 133);
            this.buttonTemplate.Name = "buttonTemplate";
            this.buttonTemplate.Size = new System.Drawing.Size(71, 23);
            this.buttonTemplate.TabIndex = 48;
            this.buttonTemplate.Text = "导入模板";
            this.buttonTemplate.UseVisualStyleBackColor = true;
            this.buttonTemplate.Visible = false;
            this.buttonTemplate.Click += new System.EventHandler(this.buttonTemplate_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(545, 166);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 12);
            this.label9.TabIndex = 70;
            this.label9.Text = "Kbps";
            this.label9.Visible = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label20.Location = new System.Drawing.Point(445, 166);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(41, 12);
            this.label20.TabIndex = 68;
            this.label20.Text = "码率：";
            this.label20.Visible = false;
            // 
            // comboboxTemplate
            // 
            this.comboboxTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxTemplate.FormattingEnabled = true;
            this.comboboxTemplate.Location = new System.Drawing.Point(70, 161);
            this.comboboxTemplate.Name = "comboboxTemplate";
            this.comboboxTemplate.Size = new System.Drawing.Size(103, 20);
            this.comboboxTemplate.TabIndex = 67;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label15.Location = new System.Drawing.Point(11, 165);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 66;
            this.label15.Text = "拼合场景：";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.lblEndTime);
            this.groupBox12.Controls.Add(this.lblPreviewTime);
            this.groupBox12.Controls.Add(this.lblStarTime);
            this.groupBox12.Controls.Add(this.label13);
            this.groupBox12.Controls.Add(this.label12);
            this.groupBox12.Controls.Add(this.label11);
            this.groupBox12.Controls.Add(this.lblPreview);
            this.groupBox12.Controls.Add(this.progressBar2);
            this.groupBox12.Controls.Add(this.progressBar1);
            this.groupBox12.Controls.Add(this.trackBarPreview);
            this.groupBox12.Controls.Add(this.pictureBox7);
            this.groupBox12.Controls.Add(this.trackBarEnd);
            this.groupBox12.Controls.Add(this.trackBarStart);
            this.groupBox12.Enabled = false;
            this.groupBox12.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox12.ForeColor = System.Drawing.Color.White;
            this.groupBox12.Location = new System.Drawing.Point(6, 18);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(589, 110);
            this.groupBox12.TabIndex = 48;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "输出范围";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(531, 90);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(53, 12);
            this.lblEndTime.TabIndex = 52;
            this.lblEndTime.Text = "00:00:00";
            // 
            // lblPreviewTime
            // 
            this.lblPreviewTime.AutoSize = true;
            this.lblPreviewTime.Location = new System.Drawing.Point(531, 31);
            this.lblPreviewTime.Name = "lblPreviewTime";
            this.lblPreviewTime.Size = new System.Drawing.Size(53, 12);
            this.lblPreviewTime.TabIndex = 52;
            this.lblPreviewTime.Text = "00:00:00";
            // 
            // lblStarTime
            // 
            this.lblStarTime.AutoSize = true;
            this.lblStarTime.Location = new System.Drawing.Point(531, 15);
            this.lblStarTime.Name = "lblStarTime";
            this.lblStarTime.Size = new System.Drawing.Size(53, 12);
            this.lblStarTime.TabIndex = 52;
            this.lblStarTime.Text = "00:00:00";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(5, 31);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 12);
            this.label13.TabIndex = 51;
            this.label13.Text = "预览帧";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(5, 90);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 51;
            this.label12.Text = "结束点";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(5, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 51;
            this.label11.Text = "起始点";
            // 
            // lblPreview
            // 
            this.lblPreview.BackColor = System.Drawing.Color.Red;
            this.lblPreview.Location = new System.Drawing.Point(51, 42);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(1, 45);
            this.lblPreview.TabIndex = 50;
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(51, 70);
            this.progressBar2.Maximum = 1000;
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(474, 17);
            this.progressBar2.TabIndex = 48;
            this.progressBar2.Value = 1000;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(51, 70);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(474, 17);
            this.progressBar1.TabIndex = 47;
            // 
            // trackBarPreview
            // 
            this.trackBarPreview.AutoSize = false;
            this.trackBarPreview.Location = new System.Drawing.Point(40, 27);
            this.trackBarPreview.Maximum = 472;
            this.trackBarPreview.Name = "trackBarPreview";
            this.trackBarPreview.Size = new System.Drawing.Size(495, 20);
            this.trackBarPreview.TabIndex = 50;
            this.trackBarPreview.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarPreview.ValueChanged += new System.EventHandler(this.trackBarPreview_ValueChanged);
            this.trackBarPreview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarPreview_MouseUp);
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(52, 50);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(471, 15);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox7.TabIndex = 49;
            this.pictureBox7.TabStop = false;
            // 
            // trackBarEnd
            // 
            this.trackBarEnd.AutoSize = false;
            this.trackBarEnd.Location = new System.Drawing.Point(41, 78);
            this.trackBarEnd.Maximum = 1000;
            this.trackBarEnd.Name = "trackBarEnd";
            this.trackBarEnd.Size = new System.Drawing.Size(495, 24);
            this.trackBarEnd.TabIndex = 48;
            this.trackBarEnd.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBarEnd.Value = 1000;
            this.trackBarEnd.ValueChanged += new System.EventHandler(this.trackBarEnd_ValueChanged);
            this.trackBarEnd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarEnd_MouseUp);
            // 
            // trackBarStart
            // 
            this.trackBarStart.AutoSize = false;
            this.trackBarStart.Location = new System.Drawing.Point(40, 12);
            this.trackBarStart.Maximum = 1000;
            this.trackBarStart.Name = "trackBarStart";
            this.trackBarStart.Size = new System.Drawing.Size(495, 20);
            this.trackBarStart.TabIndex = 45;
            this.trackBarStart.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarStart.ValueChanged += new System.EventHandler(this.trackBarStart_ValueChanged);
            this.trackBarStart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarStart_MouseUp);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label19.Location = new System.Drawing.Point(11, 222);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 12);
            this.label19.TabIndex = 64;
            this.label19.Text = "生成进度：";
            // 
            // buttonOutPath
            // 
            this.buttonOutPath.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonOutPath.ForeColor = System.Drawing.Color.Black;
            this.buttonOutPath.Location = new System.Drawing.Point(550, 189);
            this.buttonOutPath.Name = "buttonOutPath";
            this.buttonOutPath.Size = new System.Drawing.Size(40, 23);
            this.buttonOutPath.TabIndex = 44;
            this.buttonOutPath.Text = "浏览";
            this.buttonOutPath.UseVisualStyleBackColor = true;
            this.buttonOutPath.Click += new System.EventHandler(this.buttonOutPath_Click);
            // 
            // textBoxOutPath
            // 
            this.textBoxOutPath.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxOutPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxOutPath.Location = new System.Drawing.Point(70, 189);
            this.textBoxOutPath.Name = "textBoxOutPath";
            this.textBoxOutPath.Size = new System.Drawing.Size(474, 21);
            this.textBoxOutPath.TabIndex = 44;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label18.Location = new System.Drawing.Point(11, 193);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 12);
            this.label18.TabIndex = 63;
            this.label18.Text = "输出位置：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label16.Location = new System.Drawing.Point(182, 166);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 49;
            this.label16.Text = "分辨率：";
            // 
            // groupBoxSyn
            // 
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo6);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo6);
            this.groupBoxSyn.Controls.Add(this.buttonVideo6);
            this.groupBoxSyn.Controls.Add(this.label7);
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo5);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo5);
            this.groupBoxSyn.Controls.Add(this.buttonSync);
            this.groupBoxSyn.Controls.Add(this.buttonVideo5);
            this.groupBoxSyn.Controls.Add(this.label6);
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo4);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo4);
            this.groupBoxSyn.Controls.Add(this.buttonVideo4);
            this.groupBoxSyn.Controls.Add(this.label5);
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo3);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo3);
            this.groupBoxSyn.Controls.Add(this.buttonVideo3);
            this.groupBoxSyn.Controls.Add(this.label4);
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo2);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo2);
            this.groupBoxSyn.Controls.Add(this.buttonVideo2);
            this.groupBoxSyn.Controls.Add(this.label3);
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo1);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo1);
            this.groupBoxSyn.Controls.Add(this.buttonVideo1);
            this.groupBoxSyn.Controls.Add(this.label2);
            this.groupBoxSyn.Controls.Add(this.label1);
            this.groupBoxSyn.Controls.Add(this.workLab);
            this.groupBoxSyn.Enabled = false;
            this.groupBoxSyn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxSyn.ForeColor = System.Drawing.Color.White;
            this.groupBoxSyn.Location = new System.Drawing.Point(520, 426);
            this.groupBoxSyn.Name = "groupBoxSyn";
            this.groupBoxSyn.Size = new System.Drawing.Size(218, 252);
            this.groupBoxSyn.TabIndex = 16;
            this.groupBoxSyn.TabStop = false;
            this.groupBoxSyn.Text = "同步";
            // 
            // numericUpDownVideo6
            // 
            this.numericUpDownVideo6.Location = new System.Drawing.Point(48, 175);
            this.numericUpDownVideo6.Name = "numericUpDownVideo6";
            this.numericUpDownVideo6.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo6.TabIndex = 41;
            // 
            // textBoxVideo6
            // 
            this.textBoxVideo6.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo6.Location = new System.Drawing.Point(119, 174);
            this.textBoxVideo6.Name = "textBoxVideo6";
            this.textBoxVideo6.ReadOnly = true;
            this.textBoxVideo6.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo6.TabIndex = 38;
            // 
            // buttonVideo6
            // 
            this.buttonVideo6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo6.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo6.Location = new System.Drawing.Point(172, 173);
            this.buttonVideo6.Name = "buttonVideo6";
            this.buttonVideo6.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo6.TabIndex = 39;
            this.buttonVideo6.Text = "调整";
            this.buttonVideo6.UseVisualStyleBackColor = true;
            this.buttonVideo6.Click += new System.EventHandler(this.buttonVideo6_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(6, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 12);
            this.label7.TabIndex = 40;
            this.label7.Text = "视频6：";
            // 
            // numericUpDownVideo5
            // 
            this.numericUpDownVideo5.Location = new System.Drawing.Point(48, 148);
            this.numericUpDownVideo5.Name = "numericUpDownVideo5";
            this.numericUpDownVideo5.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo5.TabIndex = 37;
            // 
            // textBoxVideo5
            // 
            this.textBoxVideo5.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo5.Location = new System.Drawing.Point(119, 147);
            this.textBoxVideo5.Name = "textBoxVideo5";
            this.textBoxVideo5.ReadOnly = true;
            this.textBoxVideo5.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo5.TabIndex = 34;
            // 
            // buttonSync
            // 
            this.buttonSync.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSync.ForeColor = System.Drawing.Color.Black;
            this.buttonSync.Location = new System.Drawing.Point(65, 209);
            this.buttonSync.Name = "buttonSync";
            this.buttonSync.Size = new System.Drawing.Size(100, 23);
            this.buttonSync.TabIndex = 44;
            this.buttonSync.Text = "重置同步帧";
            this.buttonSync.UseVisualStyleBackColor = true;
            this.buttonSync.Click += new System.EventHandler(this.buttonSync_Click);
            // 
            // buttonVideo5
            // 
            this.buttonVideo5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo5.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo5.Location = new System.Drawing.Point(172, 146);
            this.buttonVideo5.Name = "buttonVideo5";
            this.buttonVideo5.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo5.TabIndex = 35;
            this.buttonVideo5.Text = "调整";
            this.buttonVideo5.UseVisualStyleBackColor = true;
            this.buttonVideo5.Click += new System.EventHandler(this.buttonVideo5_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(6, 152);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 12);
            this.label6.TabIndex = 36;
            this.label6.Text = "视频5：";
            // 
            // numericUpDownVideo4
            // 
            this.numericUpDownVideo4.Location = new System.Drawing.Point(48, 121);
            this.numericUpDownVideo4.Name = "numericUpDownVideo4";
            this.numericUpDownVideo4.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo4.TabIndex = 33;
            // 
            // textBoxVideo4
            // 
            this.textBoxVideo4.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo4.Location = new System.Drawing.Point(119, 120);
            this.textBoxVideo4.Name = "textBoxVideo4";
            this.textBoxVideo4.ReadOnly = true;
            this.textBoxVideo4.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo4.TabIndex = 30;
            // 
            // buttonVideo4
            // 
            this.buttonVideo4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo4.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo4.Location = new System.Drawing.Point(172, 119);
            this.buttonVideo4.Name = "buttonVideo4";
            this.buttonVideo4.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo4.TabIndex = 31;
            this.buttonVideo4.Text = "调整";
            this.buttonVideo4.UseVisualStyleBackColor = true;
            this.buttonVideo4.Click += new System.EventHandler(this.buttonVideo4_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(6, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 32;
            this.label5.Text = "视频4：";
            // 
            // numericUpDownVideo3
            // 
            this.numericUpDownVideo3.Location = new System.Drawing.Point(48, 94);
            this.numericUpDownVideo3.Name = "numericUpDownVideo3";
            this.numericUpDownVideo3.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo3.TabIndex = 29;
            // 
            // textBoxVideo3
            // 
            this.textBoxVideo3.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo3.Location = new System.Drawing.Point(119, 93);
            this.textBoxVideo3.Name = "textBoxVideo3";
            this.textBoxVideo3.ReadOnly = true;
            this.textBoxVideo3.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo3.TabIndex = 26;
            // 
            // buttonVideo3
            // 
            this.buttonVideo3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo3.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo3.Location = new System.Drawing.Point(172, 92);
            this.buttonVideo3.Name = "buttonVideo3";
            this.buttonVideo3.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo3.TabIndex = 27;
            this.buttonVideo3.Text = "调整";
            this.buttonVideo3.UseVisualStyleBackColor = true;
            this.buttonVideo3.Click += new System.EventHandler(this.buttonVideo3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(6, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 12);
            this.label4.TabIndex = 28;
            this.label4.Text = "视频3：";
            // 
            // numericUpDownVideo2
            // 
            this.numericUpDownVideo2.Location = new System.Drawing.Point(48, 67);
            this.numericUpDownVideo2.Name = "numericUpDownVideo2";
            this.numericUpDownVideo2.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo2.TabIndex = 25;
            // 
            // textBoxVideo2
            // 
            this.textBoxVideo2.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo2.Location = new System.Drawing.Point(119, 66);
            this.textBoxVideo2.Name = "textBoxVideo2";
            this.textBoxVideo2.ReadOnly = true;
            this.textBoxVideo2.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo2.TabIndex = 22;
            // 
            // buttonVideo2
            // 
            this.buttonVideo2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo2.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo2.Location = new System.Drawing.Point(172, 65);
            this.buttonVideo2.Name = "buttonVideo2";
            this.buttonVideo2.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo2.TabIndex = 23;
            this.buttonVideo2.Text = "调整";
            this.buttonVideo2.UseVisualStyleBackColor = true;
            this.buttonVideo2.Click += new System.EventHandler(this.buttonVideo2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(6, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 24;
            this.label3.Text = "视频2：";
            // 
            // numericUpDownVideo1
            // 
            this.numericUpDownVideo1.Location = new System.Drawing.Point(48, 40);
            this.numericUpDownVideo1.Name = "numericUpDownVideo1";
            this.numericUpDownVideo1.Size = new System.Drawing.Size(65, 21);
            this.numericUpDownVideo1.TabIndex = 21;
            // 
            // textBoxVideo1
            // 
            this.textBoxVideo1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxVideo1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVideo1.Location = new System.Drawing.Point(119, 39);
            this.textBoxVideo1.Name = "textBoxVideo1";
            this.textBoxVideo1.ReadOnly = true;
            this.textBoxVideo1.Size = new System.Drawing.Size(49, 21);
            this.textBoxVideo1.TabIndex = 14;
            // 
            // buttonVideo1
            // 
            this.buttonVideo1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo1.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo1.Location = new System.Drawing.Point(172, 38);
            this.buttonVideo1.Name = "buttonVideo1";
            this.buttonVideo1.Size = new System.Drawing.Size(40, 23);
            this.buttonVideo1.TabIndex = 14;
            this.buttonVideo1.Text = "调整";
            this.buttonVideo1.UseVisualStyleBackColor = true;
            this.buttonVideo1.Click += new System.EventHandler(this.buttonVideo1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(126, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "帧总数";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(62, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "起始帧";
            // 
            // workLab
            // 
            this.workLab.AutoSize = true;
            this.workLab.BackColor = System.Drawing.Color.Transparent;
            this.workLab.ForeColor = System.Drawing.Color.White;
            this.workLab.Location = new System.Drawing.Point(6, 44);
            this.workLab.Name = "workLab";
            this.workLab.Size = new System.Drawing.Size(47, 12);
            this.workLab.TabIndex = 17;
            this.workLab.Text = "视频1：";
            // 
            // buttonStop
            // 
            this.buttonStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonStop.Enabled = false;
            this.buttonStop.ForeColor = System.Drawing.Color.Black;
            this.buttonStop.Location = new System.Drawing.Point(1244, 683);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(100, 23);
            this.buttonStop.TabIndex = 45;
            this.buttonStop.Text = "停止";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonStart.Enabled = false;
            this.buttonStart.ForeColor = System.Drawing.Color.Black;
            this.buttonStart.Location = new System.Drawing.Point(1136, 683);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(100, 23);
            this.buttonStart.TabIndex = 44;
            this.buttonStart.Text = "开始生成";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // textBoxIndex
            // 
            this.textBoxIndex.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBoxIndex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIndex.Location = new System.Drawing.Point(170, 16);
            this.textBoxIndex.Name = "textBoxIndex";
            this.textBoxIndex.Size = new System.Drawing.Size(39, 21);
            this.textBoxIndex.TabIndex = 14;
            this.textBoxIndex.Text = "0";
            // 
            // groupBoxVideo
            // 
            this.groupBoxVideo.Controls.Add(this.labelAllCount);
            this.groupBoxVideo.Controls.Add(this.buttonGo);
            this.groupBoxVideo.Controls.Add(this.textBoxIndex);
            this.groupBoxVideo.Controls.Add(this.buttonEnd);
            this.groupBoxVideo.Controls.Add(this.label8);
            this.groupBoxVideo.Controls.Add(this.buttonNext);
            this.groupBoxVideo.Controls.Add(this.buttonLast);
            this.groupBoxVideo.Controls.Add(this.buttonFirst);
            this.groupBoxVideo.Enabled = false;
            this.groupBoxVideo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxVideo.ForeColor = System.Drawing.Color.White;
            this.groupBoxVideo.Location = new System.Drawing.Point(8, 634);
            this.groupBoxVideo.Name = "groupBoxVideo";
            this.groupBoxVideo.Size = new System.Drawing.Size(502, 44);
            this.groupBoxVideo.TabIndex = 43;
            this.groupBoxVideo.TabStop = false;
            this.groupBoxVideo.Text = "视频选择";
            // 
            // labelAllCount
            // 
            this.labelAllCount.AutoSize = true;
            this.labelAllCount.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelAllCount.Location = new System.Drawing.Point(234, 18);
            this.labelAllCount.Name = "labelAllCount";
            this.labelAllCount.Size = new System.Drawing.Size(16, 15);
            this.labelAllCount.TabIndex = 48;
            this.labelAllCount.Text = "0";
            // 
            // buttonGo
            // 
            this.buttonGo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonGo.ForeColor = System.Drawing.Color.Black;
            this.buttonGo.Location = new System.Drawing.Point(277, 15);
            this.buttonGo.Name = "buttonGo";
            this.buttonGo.Size = new System.Drawing.Size(65, 23);
            this.buttonGo.TabIndex = 47;
            this.buttonGo.Text = "跳转";
            this.buttonGo.UseVisualStyleBackColor = true;
            this.buttonGo.Click += new System.EventHandler(this.buttonGo_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonEnd.ForeColor = System.Drawing.Color.Black;
            this.buttonEnd.Location = new System.Drawing.Point(423, 15);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(65, 23);
            this.buttonEnd.TabIndex = 46;
            this.buttonEnd.Text = ">>|";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click_1);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(218, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(14, 14);
            this.label8.TabIndex = 43;
            this.label8.Text = "/";
            // 
            // buttonNext
            // 
            this.buttonNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonNext.ForeColor = System.Drawing.Color.Black;
            this.buttonNext.Location = new System.Drawing.Point(350, 15);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(65, 23);
            this.buttonNext.TabIndex = 45;
            this.buttonNext.Text = ">>";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonLast
            // 
            this.buttonLast.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonLast.ForeColor = System.Drawing.Color.Black;
            this.buttonLast.Location = new System.Drawing.Point(92, 15);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.Size = new System.Drawing.Size(65, 23);
            this.buttonLast.TabIndex = 23;
            this.buttonLast.Text = "<<";
            this.buttonLast.UseVisualStyleBackColor = true;
            this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
            // 
            // buttonFirst
            // 
            this.buttonFirst.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonFirst.ForeColor = System.Drawing.Color.Black;
            this.buttonFirst.Location = new System.Drawing.Point(19, 15);
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.Size = new System.Drawing.Size(65, 23);
            this.buttonFirst.TabIndex = 22;
            this.buttonFirst.Text = "|<<";
            this.buttonFirst.UseVisualStyleBackColor = true;
            this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // checkBoxVideo
            // 
            this.checkBoxVideo.AutoSize = true;
            this.checkBoxVideo.Checked = true;
            this.checkBoxVideo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVideo.ForeColor = System.Drawing.Color.White;
            this.checkBoxVideo.Location = new System.Drawing.Point(15, 688);
            this.checkBoxVideo.Name = "checkBoxVideo";
            this.checkBoxVideo.Size = new System.Drawing.Size(72, 16);
            this.checkBoxVideo.TabIndex = 47;
            this.checkBoxVideo.Text = "自动检测";
            this.checkBoxVideo.UseVisualStyleBackColor = true;
            this.checkBoxVideo.CheckedChanged += new System.EventHandler(this.checkBoxVideo_CheckedChanged);
            // 
            // buttonVideo
            // 
            this.buttonVideo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonVideo.Enabled = false;
            this.buttonVideo.ForeColor = System.Drawing.Color.Black;
            this.buttonVideo.Location = new System.Drawing.Point(93, 684);
            this.buttonVideo.Name = "buttonVideo";
            this.buttonVideo.Size = new System.Drawing.Size(100, 23);
            this.buttonVideo.TabIndex = 44;
            this.buttonVideo.Text = "视频浏览";
            this.buttonVideo.UseVisualStyleBackColor = true;
            this.buttonVideo.Click += new System.EventHandler(this.buttonVideo_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonDelete.ForeColor = System.Drawing.Color.Black;
            this.buttonDelete.Location = new System.Drawing.Point(326, 684);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(100, 23);
            this.buttonDelete.TabIndex = 48;
            this.buttonDelete.Text = "清空数据";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Visible = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // chbShutdown
            // 
            this.chbShutdown.AutoSize = true;
            this.chbShutdown.ForeColor = System.Drawing.Color.White;
            this.chbShutdown.Location = new System.Drawing.Point(1018, 687);
            this.chbShutdown.Name = "chbShutdown";
            this.chbShutdown.Size = new System.Drawing.Size(108, 16);
            this.chbShutdown.TabIndex = 49;
            this.chbShutdown.Text = "完成后自动关机";
            this.chbShutdown.UseVisualStyleBackColor = true;
            // 
            // btnFill
            // 
            this.btnFill.Enabled = false;
            this.btnFill.Location = new System.Drawing.Point(210, 684);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new System.Drawing.Size(100, 23);
            this.btnFill.TabIndex = 52;
            this.btnFill.Text = "补地设置";
            this.btnFill.UseVisualStyleBackColor = true;
            this.btnFill.Click += new System.EventHandler(this.btnFill_Click);
            // 
            // FormVideoMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GrayText;
            this.ClientSize = new System.Drawing.Size(1354, 712);
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.comboBoxModel);
            this.Controls.Add(this.chbShutdown);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonVideo);
            this.Controls.Add(this.checkBoxVideo);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.groupBoxSyn);
            this.Controls.Add(this.groupBoxVideo3);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.groupBoxSet);
            this.Controls.Add(this.groupBoxVideo);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBoxVideo6);
            this.Controls.Add(this.groupBoxVideo5);
            this.Controls.Add(this.groupBoxVideo4);
            this.Controls.Add(this.groupBoxVideo2);
            this.Controls.Add(this.groupBoxVideo1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1370, 750);
            this.MinimumSize = new System.Drawing.Size(1370, 750);
            this.Name = "FormVideoMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星拓全景视频拼接软件V6.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormVideoMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormVideoMain_FormClosed);
            this.Load += new System.EventHandler(this.FormVideoMain_Load);
            this.Shown += new System.EventHandler(this.FormVideoMain_Shown);
            this.groupBoxVideo1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBoxVideo2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.groupBoxVideo4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.groupBoxVideo3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.groupBoxVideo6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.groupBoxVideo5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBoxSet.ResumeLayout(false);
            this.groupBoxSet.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarStart)).EndInit();
            this.groupBoxSyn.ResumeLayout(false);
            this.groupBoxSyn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo1)).EndInit();
            this.groupBoxVideo.ResumeLayout(false);
            this.groupBoxVideo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBoxVideo1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBoxVideo2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.GroupBox groupBoxVideo4;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.GroupBox groupBoxVideo3;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.GroupBox groupBoxVideo6;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.GroupBox groupBoxVideo5;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBoxSyn;
        private System.Windows.Forms.Label workLab;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo6;
        private System.Windows.Forms.TextBox textBoxVideo6;
        private System.Windows.Forms.Button buttonVideo6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo5;
        private System.Windows.Forms.TextBox textBoxVideo5;
        private System.Windows.Forms.Button buttonVideo5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo4;
        private System.Windows.Forms.TextBox textBoxVideo4;
        private System.Windows.Forms.Button buttonVideo4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo3;
        private System.Windows.Forms.TextBox textBoxVideo3;
        private System.Windows.Forms.Button buttonVideo3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo2;
        private System.Windows.Forms.TextBox textBoxVideo2;
        private System.Windows.Forms.Button buttonVideo2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownVideo1;
        private System.Windows.Forms.TextBox textBoxVideo1;
        private System.Windows.Forms.Button buttonVideo1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxSet;
        private System.Windows.Forms.TextBox textBoxIndex;
        private System.Windows.Forms.GroupBox groupBoxVideo;
        private System.Windows.Forms.Button buttonLast;
        private System.Windows.Forms.Button buttonFirst;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonGo;
        private System.Windows.Forms.Button buttonEnd;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.TrackBar trackBarStart;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button buttonOutPath;
        private System.Windows.Forms.TextBox textBoxOutPath;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.ProgressBar progressBarOut;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.TrackBar trackBarEnd;
        private System.Windows.Forms.Label labelVideo1;
        private System.Windows.Forms.Label labelVideo2;
        private System.Windows.Forms.Label labelVideo4;
        private System.Windows.Forms.Label labelVideo6;
        private System.Windows.Forms.Label labelVideo5;
        private System.Windows.Forms.ComboBox comboboxTemplate;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label labelVideo3;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labelAllCount;
        private System.Windows.Forms.CheckBox checkBoxVideo;
        private System.Windows.Forms.Button buttonVideo;
        private System.Windows.Forms.Button buttonTemplate;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.CheckBox chbShutdown;
        private System.Windows.Forms.ComboBox cmbResolution;
        private System.Windows.Forms.ComboBox cmbBitRate;
        private System.Windows.Forms.Button buttonSync;
        private System.Windows.Forms.Label labelPro;
        private System.Windows.Forms.ComboBox cmbCode;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Button btnTempAdjust;
        private System.Windows.Forms.Button btnTempList;
        private System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TrackBar trackBarPreview;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Button buttonUseTemp;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private PictureControl pictureBoxEffectChart;
        private System.Windows.Forms.Button btnFill;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblPreviewTime;
        private System.Windows.Forms.Label lblStarTime;
    }
}
