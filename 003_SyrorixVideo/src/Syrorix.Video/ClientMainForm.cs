/*
 * A Windows Forms dialog that collects six video folder paths and one info folder path, then hands
 * them to whoever opened it through public fields. On load the text boxes are filled from
 * SettingIni. Each browse button writes a picked folder into its own text box. The confirm button
 * runs CheckPath, copies the trimmed values into photoArrayPaths and infoPath, sets isSave and
 * closes the form. The default-path buttons either validate and write the boxes back to
 * SettingIni, or blank both SettingIni and the boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syrorix.Video.Base.IO;

namespace Syrorix.Video
{
    /// <summary>
    /// Results are read from the public fields after the form closes; nothing is returned from a
    /// method.
    /// </summary>
    public class ClientMainForm : Form
    {
        /// <summary>文件路径</summary>
        public List<string> photoArrayPaths;
        /// <summary>是否保存</summary>
        public bool isSave = false;
        /// <summary>信息文件目录</summary>
        public string infoPath = "";

        private IContainer components = null;

        private Label photoInfoPathLab;//信息标签
        private Button choosePhotoInfoPathBtn;//选择信息文件
        private Button choosePhotoPathBtn6;//选择文件
        private Button choosePhotoPathBtn5;//选择文件
        private Button choosePhotoPathBtn4;//选择文件
        private Button choosePhotoPathBtn3;//选择文件
        private Button choosePhotoPathBtn2;//选择文件
        private TextBox photoInfoPathText;
        private TextBox photoPathText6;
        private TextBox photoPathText5;
        private TextBox photoPathText4;
        private TextBox photoPathText3;
        private TextBox photoPathText2;
        private Button cancelBtn;
        private Button uploadBtn;
        private Button choosePhotoPathBtn1;//选择文件
        private TextBox photoPathText1;
        private Label photoPathLab;    //视频标签
        private Button btnSetPath;
        private Button btnClearPath;

        public ClientMainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn1_Click(object sender, EventArgs e)
        {
            // Only an OK result overwrites the box, so cancelling the picker keeps the earlier
            // text; the dialog is disposed after either result.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText1.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn2_Click(object sender, EventArgs e)
        {
            // Same pattern as button 1, writing into box 2.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText2.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn3_Click(object sender, EventArgs e)
        {
            // Same pattern as button 1, writing into box 3.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText3.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn4_Click(object sender, EventArgs e)
        {
            // Same pattern as button 1, writing into box 4.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText4.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn5_Click(object sender, EventArgs e)
        {
            // Same pattern as button 1, writing into box 5.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText5.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择照片路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoPathBtn6_Click(object sender, EventArgs e)
        {
            // Same pattern as button 1, writing into box 6.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择视频目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoPathText6.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 选择信息文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choosePhotoInfoPathBtn_Click(object sender, EventArgs e)
        {
            // Only fills the info box; whether the chosen folder holds the needed files is checked
            // later by CheckPath, not here.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择信息目录";
            if (fb.ShowDialog() == DialogResult.OK)
            {
                string path = fb.SelectedPath;
                this.photoInfoPathText.Text = path;
            }
            fb.Dispose();
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // photoArrayPaths and infoPath are left untouched, so callers should look at isSave
            // before reading them.
            isSave = false;
            this.Close();
        }
        /// <summary>
        /// 保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadBtn_Click(object sender, EventArgs e)
        {
            // On failure CheckPath has already shown its warning and the form stays open with all
            // boxes unchanged.
            if (!CheckPath())
                return;
            // A new list is built on each confirm, keeping the box order so callers can index the
            // six groups by position.
            photoArrayPaths = new List<string>();
            photoArrayPaths.Add(this.photoPathText1.Text.Trim());
            photoArrayPaths.Add(this.photoPathText2.Text.Trim());
            photoArrayPaths.Add(this.photoPathText3.Text.Trim());
            photoArrayPaths.Add(this.photoPathText4.Text.Trim());
            photoArrayPaths.Add(this.photoPathText5.Text.Trim());
            photoArrayPaths.Add(this.photoPathText6.Text.Trim());
            // isSave and infoPath are set before Close so both are in place when the caller
            // resumes after the form closes.
            isSave = true;
            infoPath = this.photoInfoPathText.Text.Trim();
            this.Close();
        }

        /// <summary>
        /// 读取默认路径配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClientMainForm_Load(object sender, EventArgs e)
        {
            // Whatever SettingIni returns is shown as-is, so blank defaults give blank boxes and
            // the user must browse before confirming.
            photoInfoPathText.Text = SettingIni.InfoPath;
            photoPathText1.Text = SettingIni.Path1;
            photoPathText2.Text = SettingIni.Path2;
            photoPathText3.Text = SettingIni.Path3;
            photoPathText4.Text = SettingIni.Path4;
            photoPathText5.Text = SettingIni.Path5;
            photoPathText6.Text = SettingIni.Path6;
        }
        /// <summary>
        /// 设置默认路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetPath_Click(object sender, EventArgs e)
        {
            // The same check as confirm, so only a full set whose info folder passes the file
            // checks can become the default.
            if (!CheckPath())
                return;
            // Values are trimmed the same way as on confirm, so a later load shows exactly what a
            // confirm would have used.
            SettingIni.InfoPath = photoInfoPathText.Text.Trim();
            SettingIni.Path1 = photoPathText1.Text.Trim();
            SettingIni.Path2 = photoPathText2.Text.Trim();
            SettingIni.Path3 = photoPathText3.Text.Trim();
            SettingIni.Path4 = photoPathText4.Text.Trim();
            SettingIni.Path5 = photoPathText5.Text.Trim();
            SettingIni.Path6 = photoPathText6.Text.Trim();
            // Shown only after all seven values are written.
            MessageBox.Show("设置成功!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// 验证路径
        /// </summary>
        /// <returns></returns>
        private bool CheckPath()
        {
            // Trimming first makes a whitespace-only box count as empty: "  " trims to "" and
            // fails here. The checks run in order, and only the first failure shows its message
            // and returns false.
            if (string.IsNullOrEmpty(this.photoPathText1.Text.Trim()) ||
                string.IsNullOrEmpty(this.photoPathText2.Text.Trim()) ||
                string.IsNullOrEmpty(this.photoPathText3.Text.Trim()) ||
                string.IsNullOrEmpty(this.photoPathText4.Text.Trim()) ||
                string.IsNullOrEmpty(this.photoPathText5.Text.Trim()) ||
                string.IsNullOrEmpty(this.photoPathText6.Text.Trim()))
            {
                MessageBox.Show("请选择六组全景视频路径!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Only reached when all six video boxes are filled; the video folders themselves are
            // never checked for existence.
            if (string.IsNullOrEmpty(this.photoInfoPathText.Text.Trim()))
            {
                MessageBox.Show("请选择全景信息路径!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            //判断全景信息路径是否存在info文件
            if (!File.Exists(this.photoInfoPathText.Text.Trim() + "\\Info.txt"))
            {
                MessageBox.Show("选择的全景信息路径不存在全景信息文件!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Each file check joins the trimmed info folder with a fixed relative name, so
            // "D:\info" is checked for "D:\info\Info.txt", then "D:\info\CameraVersion.txt", then
            // "D:\info\VideoTemplate\MinTemplate".
            if (!File.Exists(this.photoInfoPathText.Text.Trim() + "\\CameraVersion.txt"))
            {
                MessageBox.Show("选择的全景信息路径不存在相机信息文件!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // File.Exists returns false for a directory, so MinTemplate has to be a file, not a
            // folder.
            if (!File.Exists(this.photoInfoPathText.Text.Trim() + "\\VideoTemplate\\MinTemplate"))
            {
                MessageBox.Show("选择的全景信息路径不存在模板信息!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // True means all six boxes are non-empty and the three info files exist; nothing in
            // their contents has been read.
            return true;
        }
        /// <summary>
        /// 清除路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearPath_Click(object sender, EventArgs e)
        {
            // Clears the saved defaults and the boxes at once with no confirmation prompt;
            // photoArrayPaths, isSave and infoPath are not touched.
            SettingIni.InfoPath = "";
            SettingIni.Path1 = "";
            SettingIni.Path2 = "";
            SettingIni.Path3 = "";
            SettingIni.Path4 = "";
            SettingIni.Path5 = "";
            SettingIni.Path6 = "";
            photoInfoPathText.Text = "";
            photoPathText1.Text = "";
            photoPathText2.Text = "";
            photoPathText3.Text = "";
            photoPathText4.Text = "";
            photoPathText5.Text = "";
            photoPathText6.Text = "";
            MessageBox.Show("清除成功!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not from a finalizer;
            // base.Dispose then releases the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 创建窗体
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientMainForm));
            this.photoInfoPathLab = new Label();
            this.choosePhotoInfoPathBtn = new Button();
            this.choosePhotoPathBtn6 = new Button();
            this.choosePhotoPathBtn5 = new Button();
            this.choosePhotoPathBtn4 = new Button();
            this.choosePhotoPathBtn3 = new Button();
            this.choosePhotoPathBtn2 = new Button();
            this.photoInfoPathText = new TextBox();
            this.photoPathText6 = new TextBox();
            this.photoPathText5 = new TextBox();
            this.photoPathText4 = new TextBox();
            this.photoPathText3 = new TextBox();
            this.photoPathText2 = new TextBox();
            this.cancelBtn = new Button();
            this.uploadBtn = new Button();
            this.choosePhotoPathBtn1 = new Button();
            this.photoPathText1 = new TextBox();
            this.photoPathLab = new Label();
            this.btnSetPath = new Button();
            this.btnClearPath = new Button();
            this.SuspendLayout();
            // 
            // photoInfoPathLab
            // 
            this.photoInfoPathLab.AutoSize = true;
            this.photoInfoPathLab.BackColor = Color.Transparent;
            this.photoInfoPathLab.ForeColor = Color.White;
            this.photoInfoPathLab.Location = new Point(49, 273);
            this.photoInfoPathLab.Name = "photoInfoPathLab";
            this.photoInfoPathLab.Size = new Size(89, 12);
            this.photoInfoPathLab.TabIndex = 79;
            this.photoInfoPathLab.Text = "视频信息目录：";
            // 
            // choosePhotoInfoPathBtn
            // 
            this.choosePhotoInfoPathBtn.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoInfoPathBtn.FlatStyle = FlatStyle.Flat;
            this.choosePhotoInfoPathBtn.ForeColor = Color.White;
            this.choosePhotoInfoPathBtn.Location = new Point(581, 267);
            this.choosePhotoInfoPathBtn.Name = "choosePhotoInfoPathBtn";
            this.choosePhotoInfoPathBtn.Size = new Size(86, 27);
            this.choosePhotoInfoPathBtn.TabIndex = 78;
            this.choosePhotoInfoPathBtn.Text = "浏览";
            this.choosePhotoInfoPathBtn.UseVisualStyleBackColor = true;
            this.choosePhotoInfoPathBtn.Click += new EventHandler(this.choosePhotoInfoPathBtn_Click);
            // 
            // choosePhotoPathBtn6
            // 
            this.choosePhotoPathBtn6.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn6.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn6.ForeColor = Color.White;
            this.choosePhotoPathBtn6.Location = new Point(581, 226);
            this.choosePhotoPathBtn6.Name = "choosePhotoPathBtn6";
            this.choosePhotoPathBtn6.Size = new Size(86, 27);
            this.choosePhotoPathBtn6.TabIndex = 77;
            this.choosePhotoPathBtn6.Text = "浏览";
            this.choosePhotoPathBtn6.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn6.Click += new EventHandler(this.choosePhotoPathBtn6_Click);
            // 
            // choosePhotoPathBtn5
            // 
            this.choosePhotoPathBtn5.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn5.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn5.ForeColor = Color.White;
            this.choosePhotoPathBtn5.Location = new Point(581, 185);
            this.choosePhotoPathBtn5.Name = "choosePhotoPathBtn5";
            this.choosePhotoPathBtn5.Size = new Size(86, 27);
            this.choosePhotoPathBtn5.TabIndex = 76;
            this.choosePhotoPathBtn5.Text = "浏览";
            this.choosePhotoPathBtn5.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn5.Click += new EventHandler(this.choosePhotoPathBtn5_Click);
            // 
            // choosePhotoPathBtn4
            // 
            this.choosePhotoPathBtn4.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn4.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn4.ForeColor = Color.White;
            this.choosePhotoPathBtn4.Location = new Point(581, 145);
            this.choosePhotoPathBtn4.Name = "choosePhotoPathBtn4";
            this.choosePhotoPathBtn4.Size = new Size(86, 27);
            this.choosePhotoPathBtn4.TabIndex = 75;
            this.choosePhotoPathBtn4.Text = "浏览";
            this.choosePhotoPathBtn4.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn4.Click += new EventHandler(this.choosePhotoPathBtn4_Click);
            // 
            // choosePhotoPathBtn3
            // 
            this.choosePhotoPathBtn3.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn3.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn3.ForeColor = Color.White;
            this.choosePhotoPathBtn3.Location = new Point(581, 105);
            this.choosePhotoPathBtn3.Name = "choosePhotoPathBtn3";
            this.choosePhotoPathBtn3.Size = new Size(86, 27);
            this.choosePhotoPathBtn3.TabIndex = 74;
            this.choosePhotoPathBtn3.Text = "浏览";
            this.choosePhotoPathBtn3.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn3.Click += new EventHandler(this.choosePhotoPathBtn3_Click);
            // 
            // choosePhotoPathBtn2
            // 
            this.choosePhotoPathBtn2.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn2.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn2.ForeColor = Color.White;
            this.choosePhotoPathBtn2.Location = new Point(581, 64);
            this.choosePhotoPathBtn2.Name = "choosePhotoPathBtn2";
            this.choosePhotoPathBtn2.Size = new Size(86, 27);
            this.choosePhotoPathBtn2.TabIndex = 73;
            this.choosePhotoPathBtn2.Text = "浏览";
            this.choosePhotoPathBtn2.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn2.Click += new EventHandler(this.choosePhotoPathBtn2_Click);
            // 
            // photoInfoPathText
            // 
            this.photoInfoPathText.BackColor = SystemColors.ScrollBar;
            this.photoInfoPathText.BorderStyle = BorderStyle.FixedSingle;
            this.photoInfoPathText.Location = new Point(144, 268);
            this.photoInfoPathText.Name = "photoInfoPathText";
            this.photoInfoPathText.Size = new Size(403, 21);
            this.photoInfoPathText.TabIndex = 72;
            // 
            // photoPathText6
            // 
            this.photoPathText6.BackColor = SystemColors.ScrollBar;
            this.photoPathText6.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText6.Location = new Point(144, 228);
            this.photoPathText6.Name = "photoPathText6";
            this.photoPathText6.Size = new Size(403, 21);
            this.photoPathText6.TabIndex = 71;
            // 
            // photoPathText5
            // 
            this.photoPathText5.BackColor = SystemColors.ScrollBar;
            this.photoPathText5.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText5.Location = new Point(144, 188);
            this.photoPathText5.Name = "photoPathText5";
            this.photoPathText5.Size = new Size(403, 21);
            this.photoPathText5.TabIndex = 70;
            // 
            // photoPathText4
            // 
            this.photoPathText4.BackColor = SystemColors.ScrollBar;
            this.photoPathText4.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText4.Location = new Point(144, 148);
            this.photoPathText4.Name = "photoPathText4";
            this.photoPathText4.Size = new Size(403, 21);
            this.photoPathText4.TabIndex = 69;
            // 
            // photoPathText3
            // 
            this.photoPathText3.BackColor = SystemColors.ScrollBar;
            this.photoPathText3.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText3.Location = new Point(144, 108);
            this.photoPathText3.Name = "photoPathText3";
            this.photoPathText3.Size = new Size(403, 21);
            this.photoPathText3.TabIndex = 68;
            // 
            // photoPathText2
            // 
            this.photoPathText2.BackColor = SystemColors.ScrollBar;
            this.photoPathText2.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText2.Location = new Point(144, 68);
            this.photoPathText2.Name = "photoPathText2";
            this.photoPathText2.Size = new Size(403, 21);
            this.photoPathText2.TabIndex = 67;
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackgroundImageLayout = ImageLayout.Center;
            this.cancelBtn.FlatStyle = FlatStyle.Flat;
            this.cancelBtn.ForeColor = Color.White;
            this.cancelBtn.Location = new Point(433, 343);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 27);
            this.cancelBtn.TabIndex = 66;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // uploadBtn
            // 
            this.uploadBtn.BackgroundImageLayout = ImageLayout.Center;
            this.uploadBtn.FlatStyle = FlatStyle.Flat;
            this.uploadBtn.ForeColor = Color.White;
            this.uploadBtn.Location = new Point(224, 343);
            this.uploadBtn.Name = "uploadBtn";
            this.uploadBtn.Size = new Size(75, 27);
            this.uploadBtn.TabIndex = 65;
            this.uploadBtn.Text = "确定";
            this.uploadBtn.UseVisualStyleBackColor = true;
            this.uploadBtn.Click += new EventHandler(this.uploadBtn_Click);
            // 
            // choosePhotoPathBtn1
            // 
            this.choosePhotoPathBtn1.BackgroundImageLayout = ImageLayout.Center;
            this.choosePhotoPathBtn1.FlatStyle = FlatStyle.Flat;
            this.choosePhotoPathBtn1.ForeColor = Color.White;
            this.choosePhotoPathBtn1.Location = new Point(581, 25);
            this.choosePhotoPathBtn1.Name = "choosePhotoPathBtn1";
            this.choosePhotoPathBtn1.Size = new Size(86, 27);
            this.choosePhotoPathBtn1.TabIndex = 64;
            this.choosePhotoPathBtn1.Text = "浏览";
            this.choosePhotoPathBtn1.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn1.Click += new EventHandler(this.choosePhotoPathBtn1_Click);
            // 
            // photoPathText1
            // 
            this.photoPathText1.BackColor = SystemColors.ScrollBar;
            this.photoPathText1.BorderStyle = BorderStyle.FixedSingle;
            this.photoPathText1.Location = new Point(144, 28);
            this.photoPathText1.Name = "photoPathText1";
            this.photoPathText1.Size = new Size(403, 21);
            this.photoPathText1.TabIndex = 63;
            // 
            // photoPathLab
            // 
            this.photoPathLab.AutoSize = true;
            this.photoPathLab.BackColor = Color.Transparent;
            this.photoPathLab.ForeColor = Color.White;
            this.photoPathLab.Location = new Point(49, 31);
            this.photoPathLab.Name = "photoPathLab";
            this.photoPathLab.Size = new Size(89, 12);
            this.photoPathLab.TabIndex = 62;
            this.photoPathLab.Text = "六组视频目录：";
            // 
            // btnSetPath
            // 
            this.btnSetPath.BackgroundImageLayout = ImageLayout.Center;
            this.btnSetPath.FlatStyle = FlatStyle.Flat;
            this.btnSetPath.ForeColor = Color.White;
            this.btnSetPath.Location = new Point(455, 300);
            this.btnSetPath.Name = "btnSetPath";
            this.btnSetPath.Size = new Size(92, 27);
            this.btnSetPath.TabIndex = 80;
            this.btnSetPath.Text = "设为默认目录";
            this.btnSetPath.UseVisualStyleBackColor = true;
            this.btnSetPath.Click += new EventHandler(this.btnSetPath_Click);
            // 
            // btnClearPath
            // 
            this.btnClearPath.BackgroundImageLayout = ImageLayout.Center;
            this.btnClearPath.FlatStyle = FlatStyle.Flat;
            this.btnClearPath.ForeColor = Color.White;
            this.btnClearPath.Location = new Point(358, 300);
            this.btnClearPath.Name = "btnClearPath";
            this.btnClearPath.Size = new Size(91, 27);
            this.btnClearPath.TabIndex = 81;
            this.btnClearPath.Text = "清除默认目录";
            this.btnClearPath.UseVisualStyleBackColor = true;
            this.btnClearPath.Click += new EventHandler(this.btnClearPath_Click);
            // 
            // ClientMainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.DimGray;
            this.ClientSize = new Size(740, 382);
            this.ControlBox = false;
            this.Controls.Add(this.btnClearPath);
            this.Controls.Add(this.btnSetPath);
            this.Controls.Add(this.photoInfoPathLab);
            this.Controls.Add(this.choosePhotoInfoPathBtn);
            this.Controls.Add(this.choosePhotoPathBtn6);
            this.Controls.Add(this.choosePhotoPathBtn5);
            this.Controls.Add(this.choosePhotoPathBtn4);
            this.Controls.Add(this.choosePhotoPathBtn3);
            this.Controls.Add(this.choosePhotoPathBtn2);
            this.Controls.Add(this.photoInfoPathText);
            this.Controls.Add(this.photoPathText6);
            this.Controls.Add(this.photoPathText5);
            this.Controls.Add(this.photoPathText4);
            this.Controls.Add(this.photoPathText3);
            this.Controls.Add(this.photoPathText2);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.uploadBtn);
            this.Controls.Add(this.choosePhotoPathBtn1);
            this.Controls.Add(this.photoPathText1);
            this.Controls.Add(this.photoPathLab);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(756, 420);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(756, 420);
            this.Name = "ClientMainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "视频信息";
            this.Load += new EventHandler(this.ClientMainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
