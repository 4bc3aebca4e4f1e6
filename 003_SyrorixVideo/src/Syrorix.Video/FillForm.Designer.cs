namespace Syrorix.Video
{
    partial class FillForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txbFillPath = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chbApplyAll = new System.Windows.Forms.CheckBox();
            this.toolTipFill = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipFillPath = new System.Windows.Forms.ToolTip(this.components);
            this.lblFillLoading = new System.Windows.Forms.Label();
            this.picboxFill = new System.Windows.Forms.PictureBox();
            this.picboxPreview = new System.Windows.Forms.PictureBox();
            this.picboxFillImg = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picboxFill)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxFillImg)).BeginInit();
            this.SuspendLayout();
            // 
            // txbFillPath
            // 
            this.txbFillPath.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txbFillPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txbFillPath.Location = new System.Drawing.Point(787, 214);
            this.txbFillPath.Name = "txbFillPath";
            this.txbFillPath.ReadOnly = true;
            this.txbFillPath.Size = new System.Drawing.Size(187, 21);
            this.txbFillPath.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(889, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.Location = new System.Drawing.Point(797, 330);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "应用";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.picboxPreview);
            this.panel1.Location = new System.Drawing.Point(8, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 380);
            this.panel1.TabIndex = 8;
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.Color.White;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.Location = new System.Drawing.Point(0, 307);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(760, 2);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblFillLoading);
            this.panel2.Controls.Add(this.picboxFill);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 309);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(760, 71);
            this.panel2.TabIndex = 1;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(901, 263);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 9;
            this.btnClear.Text = "清除补地";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 2000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            this.toolTip.ToolTipTitle = "鼠标拖动";
            // 
            // chbApplyAll
            // 
            this.chbApplyAll.AutoSize = true;
            this.chbApplyAll.ForeColor = System.Drawing.Color.White;
            this.chbApplyAll.Location = new System.Drawing.Point(787, 267);
            this.chbApplyAll.Name = "chbApplyAll";
            this.chbApplyAll.Size = new System.Drawing.Size(108, 16);
            this.chbApplyAll.TabIndex = 10;
            this.chbApplyAll.Text = "应用到所有视频";
            this.chbApplyAll.UseVisualStyleBackColor = true;
            // 
            // lblFillLoading
            // 
            this.lblFillLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblFillLoading.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblFillLoading.Image = global::Syrorix.Video.Properties.Resources.smallLoad;
            this.lblFillLoading.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblFillLoading.Location = new System.Drawing.Point(355, 17);
            this.lblFillLoading.Name = "lblFillLoading";
            this.lblFillLoading.Size = new System.Drawing.Size(36, 36);
            this.lblFillLoading.TabIndex = 68;
            this.lblFillLoading.Visible = false;
            // 
            // picboxFill
            // 
            this.picboxFill.BackColor = System.Drawing.Color.Black;
            this.picboxFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picboxFill.Location = new System.Drawing.Point(0, 0);
            this.picboxFill.Name = "picboxFill";
            this.picboxFill.Size = new System.Drawing.Size(760, 71);
            this.picboxFill.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picboxFill.TabIndex = 7;
            this.picboxFill.TabStop = false;
            // 
            // picboxPreview
            // 
            this.picboxPreview.BackColor = System.Drawing.Color.Black;
            this.picboxPreview.Location = new System.Drawing.Point(0, 0);
            this.picboxPreview.Name = "picboxPreview";
            this.picboxPreview.Size = new System.Drawing.Size(760, 380);
            this.picboxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picboxPreview.TabIndex = 0;
            this.picboxPreview.TabStop = false;
            // 
            // picboxFillImg
            // 
            this.picboxFillImg.BackColor = System.Drawing.Color.White;
            this.picboxFillImg.Image = global::Syrorix.Video.Properties.Resources.selectFillImg;
            this.picboxFillImg.Location = new System.Drawing.Point(787, 12);
            this.picboxFillImg.Name = "picboxFillImg";
            this.picboxFillImg.Size = new System.Drawing.Size(187, 187);
            this.picboxFillImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picboxFillImg.TabIndex = 4;
            this.picboxFillImg.TabStop = false;
            this.picboxFillImg.Click += new System.EventHandler(this.picboxFillImg_Click);
            // 
            // FillForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GrayText;
            this.ClientSize = new System.Drawing.Size(993, 398);
            this.Controls.Add(this.chbApplyAll);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.picboxFillImg);
            this.Controls.Add(this.txbFillPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "补地设置";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FillForm_FormClosed);
            this.Load += new System.EventHandler(this.FillForm_Load);
            this.Move += new System.EventHandler(this.FillForm_Move);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picboxFill)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxFillImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txbFillPath;
        private System.Windows.Forms.PictureBox picboxFillImg;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.PictureBox picboxFill;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.PictureBox picboxPreview;
        private System.Windows.Forms.Label lblFillLoading;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chbApplyAll;
        private System.Windows.Forms.ToolTip toolTipFill;
        private System.Windows.Forms.ToolTip toolTipFillPath;
    }
}
