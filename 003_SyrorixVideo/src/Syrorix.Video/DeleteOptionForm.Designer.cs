namespace Syrorix.Video
{
    partial class DeleteOptionForm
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
            this.btnDelAll = new System.Windows.Forms.Button();
            this.btnDelVideo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnDelAll
            // 
            this.btnDelAll.Location = new System.Drawing.Point(39, 7);
            this.btnDelAll.Name = "btnDelAll";
            this.btnDelAll.Size = new System.Drawing.Size(99, 32);
            this.btnDelAll.TabIndex = 0;
            this.btnDelAll.Text = "删除全部数据";
            this.btnDelAll.UseVisualStyleBackColor = true;
            this.btnDelAll.Click += new System.EventHandler(this.btnDelAll_Click);
            // 
            // btnDelVideo
            // 
            this.btnDelVideo.Location = new System.Drawing.Point(159, 7);
            this.btnDelVideo.Name = "btnDelVideo";
            this.btnDelVideo.Size = new System.Drawing.Size(102, 32);
            this.btnDelVideo.TabIndex = 0;
            this.btnDelVideo.Text = "删除视频数据";
            this.btnDelVideo.UseVisualStyleBackColor = true;
            this.btnDelVideo.Click += new System.EventHandler(this.btnDelVideo_Click);
            // 
            // DeleteOptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(294, 45);
            this.Controls.Add(this.btnDelVideo);
            this.Controls.Add(this.btnDelAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(310, 83);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(310, 83);
            this.Name = "DeleteOptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Button btnDelAll;
        private System.Windows.Forms.Button btnDelVideo;
    }
}
