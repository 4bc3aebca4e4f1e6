/*
 * A dialog that collects seven video folder paths and one info folder path, fills them from
 * SettingProIni defaults on Load, and lets each "浏览" button replace one box through a folder
 * picker. The confirm button runs CheckPath, then copies the trimmed boxes into the public fields
 * photoArrayPaths and infoPath, sets isSave and closes. "设为默认目录" writes the boxes back to
 * SettingProIni after the same check, and "清除默认目录" blanks both the settings and the boxes. The
 * title-bar control box is off, so the code closes the form only through the confirm or cancel
 * handlers.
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
    /// 客户端主界面!
    /// </summary>
    public class ClientMainProForm : Form
    {
        #region ==================参数==============
        /// <summary>
        /// Stays false unless uploadBtn_Click passes CheckPath; cancelBtn_Click sets it back to
        /// false, so after closing it tells whether photoArrayPaths and infoPath hold fresh values.
        /// </summary>
        public bool isSave = false;

        /// <summary>
        /// Null until a successful confirm; then holds exactly seven trimmed paths, index 0 from
        /// photoPathText1 through index 6 from photoPathText7.
        /// </summary>
        public List<string> photoArrayPaths;

        /// <summary>
        /// Empty until a successful confirm; then the trimmed info folder that CheckPath has
        /// already found to contain the required files.
        /// </summary>
        public string infoPath = "";
        #endregion

        #region ======================方法==========
        public ClientMainProForm()
        {
            // Creates the controls and wires every Click handler and the Load handler, so the
            // boxes are filled from SettingProIni only when the form loads, not here.
            InitializeComponent();
        }

        /// <summary>
        /// Each browse handler opens a new folder picker and writes the chosen folder into its own
        /// box; the handlers for boxes 2 to 7 follow the same pattern.
        /// </summary>
        private void choosePhotoPathBtn1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            // On Cancel the box keeps its previous text, whether that came from the defaults or
            // from typing.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            { 
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText1.Text = path;
            }
        }
        private void choosePhotoPathBtn2_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText2.Text = path;
            }
        }
        private void choosePhotoPathBtn3_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText3.Text = path;
            }
        }

        private void choosePhotoPathBtn4_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText4.Text = path;
            }
        }

        private void choosePhotoPathBtn5_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText5.Text = path;
            }
        }

        private void choosePhotoPathBtn6_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText6.Text = path;
            }
        }

        /// <summary>
        /// The folder picked here is the one CheckPath later searches for Info.txt,
        /// CameraVersion.txt and VideoTemplate\MinTemplate.
        /// </summary>
        private void choosePhotoInfoPathBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择信息目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoInfoPathText.Text = path;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Clears the flag even if an earlier confirm had set it.
            isSave = false;
            this.Close();
        }

        private void uploadBtn_Click(object sender, EventArgs e)
        {
            // On failure CheckPath has already shown its warning, so the form stays open and the
            // earlier field values stay untouched.
            if (!CheckPath())
            {
                return;
            }
            // A new list is built on each confirm, so the order of the Add calls sets which folder
            // sits at which index.
            photoArrayPaths = new List<string>();
            photoArrayPaths.Add(photoPathText1.Text.Trim());
            photoArrayPaths.Add(photoPathText2.Text.Trim());
            photoArrayPaths.Add(photoPathText3.Text.Trim());
            photoArrayPaths.Add(photoPathText4.Text.Trim());
            photoArrayPaths.Add(photoPathText5.Text.Trim());
            photoArrayPaths.Add(photoPathText6.Text.Trim());
            photoArrayPaths.Add(photoPathText7.Text.Trim());

            // Set only after the list is complete, so isSave true always comes with seven entries.
            isSave = true;
            infoPath = photoInfoPathText.Text.Trim();
            this.Close();
        }

        private void ClientMainForm_Load(object sender, EventArgs e)
        {
            // Fills the boxes from the stored defaults; if a default is empty, the matching box
            // stays empty until the user browses.
            photoInfoPathText.Text = SettingProIni.InfoPath;

            photoPathText1.Text = SettingProIni.Path1; 
            photoPathText2.Text = SettingProIni.Path2; 
            photoPathText3.Text = SettingProIni.Path3; 
            photoPathText4.Text = SettingProIni.Path4; 
            photoPathText5.Text = SettingProIni.Path5; 
            photoPathText6.Text = SettingProIni.Path6;
            photoPathText7.Text = SettingProIni.Path7;
        }

        private void btnSetPath_Click(object sender, EventArgs e)
        {
            // Runs the same validation as confirm, so only a complete set that passes every check
            // is stored as the default.
            if (!CheckPath())
            {
                return;
            }
            SettingProIni.InfoPath = photoInfoPathText.Text.Trim();

            SettingProIni.Path1 = photoPathText1.Text.Trim();
            SettingProIni.Path2 = photoPathText2.Text.Trim();
            SettingProIni.Path3 = photoPathText3.Text.Trim();
            SettingProIni.Path4 = photoPathText4.Text.Trim();
            SettingProIni.Path5 = photoPathText5.Text.Trim();
            SettingProIni.Path6 = photoPathText6.Text.Trim();
            SettingProIni.Path7 = photoPathText7.Text.Trim();
            // Shown only after all eight settings are assigned.
            MessageBox.Show("设置成功!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first failure, showing one warning and
        /// returning false. The seven video boxes are only tested for being non-blank after
        /// trimming; only the info folder is checked on disk.
        /// </summary>
        private bool CheckPath()
        {
            if (string.IsNullOrEmpty(photoPathText1.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText2.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText3.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText4.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText5.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText6.Text.Trim()) ||
                string.IsNullOrEmpty(photoPathText7.Text.Trim()))
            {
                MessageBox.Show("请选择七组全景视频路径!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (string.IsNullOrEmpty(photoInfoPathText.Text.Trim()))
            {
                MessageBox.Show("请选择全景信息路径!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (!File.Exists(photoInfoPathText.Text.Trim() + @"\Info.txt"))
            {
                MessageBox.Show("选择的全景信息路径不存在全景信息文件!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (!File.Exists(photoInfoPathText.Text.Trim() + @"\CameraVersion.txt"))
            {
                MessageBox.Show("选择的全景信息路径不存在相机信息文件!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (!File.Exists(photoInfoPathText.Text.Trim() + @"\VideoTemplate\MinTemplate"))
            {
                MessageBox.Show("选择的全景信息路径不存在模板信息!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        ///  清除默认设置
        /// </summary>
        private void btnClearPath_Click(object sender, EventArgs e)
        {
            // Clears the stored defaults without validation, then blanks the boxes so the screen
            // matches the cleared settings.
            SettingProIni.InfoPath = "";
            SettingProIni.Path1 = "";
            SettingProIni.Path2 = "";
            SettingProIni.Path3 = "";
            SettingProIni.Path4 = "";
            SettingProIni.Path5 = "";
            SettingProIni.Path6 = "";
            SettingProIni.Path7 = "";
            photoInfoPathText.Text = "";
            photoPathText1.Text = "";
            photoPathText2.Text = "";
            photoPathText3.Text = "";
            photoPathText4.Text = "";
            photoPathText5.Text = "";
            photoPathText6.Text = "";
            photoPathText7.Text = "";

            MessageBox.Show("清除成功!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        /// <summary>
        /// Same pattern as the other browse handlers, for the seventh box.
        /// </summary>
        private void choosePhotoPathBtn7_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();

            fileDialog.Description = "请选择视频目录";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                //得到选择的路径  
                string path = fileDialog.SelectedPath;
                photoPathText7.Text = path;
            }
        }


        #endregion

        #region ==========组件=========

        /// <summary>
        /// Holds designer components released in Dispose; it stays null here because
        /// InitializeComponent adds nothing to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label photoInfoPathLab;
        private System.Windows.Forms.Button choosePhotoInfoPathBtn;
        private System.Windows.Forms.Button choosePhotoPathBtn6;
        private System.Windows.Forms.Button choosePhotoPathBtn5;
        private System.Windows.Forms.Button choosePhotoPathBtn4;
        private System.Windows.Forms.Button choosePhotoPathBtn3;
        private System.Windows.Forms.Button choosePhotoPathBtn2;
        private System.Windows.Forms.TextBox photoInfoPathText;
        private System.Windows.Forms.TextBox photoPathText6;
        private System.Windows.Forms.TextBox photoPathText5;
        private System.Windows.Forms.TextBox photoPathText4;
        private System.Windows.Forms.TextBox photoPathText3;
        private System.Windows.Forms.TextBox photoPathText2;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button uploadBtn;
        private System.Windows.Forms.Button choosePhotoPathBtn1;
        private System.Windows.Forms.TextBox photoPathText1;
        private System.Windows.Forms.Label photoPathLab;
        private System.Windows.Forms.Button btnSetPath;
        private System.Windows.Forms.Button btnClearPath;
        private System.Windows.Forms.Button choosePhotoPathBtn7;
        private System.Windows.Forms.TextBox photoPathText7;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call, not during
            // finalization; the controls themselves are released through base.Dispose.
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
            this.photoInfoPathLab = new System.Windows.Forms.Label();
            this.choosePhotoInfoPathBtn = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn6 = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn5 = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn4 = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn3 = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn2 = new System.Windows.Forms.Button();
            this.photoInfoPathText = new System.Windows.Forms.TextBox();
            this.photoPathText6 = new System.Windows.Forms.TextBox();
            this.photoPathText5 = new System.Windows.Forms.TextBox();
            this.photoPathText4 = new System.Windows.Forms.TextBox();
            this.photoPathText3 = new System.Windows.Forms.TextBox();
            this.photoPathText2 = new System.Windows.Forms.TextBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.uploadBtn = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn1 = new System.Windows.Forms.Button();
            this.photoPathText1 = new System.Windows.Forms.TextBox();
            this.photoPathLab = new System.Windows.Forms.Label();
            this.btnSetPath = new System.Windows.Forms.Button();
            this.btnClearPath = new System.Windows.Forms.Button();
            this.choosePhotoPathBtn7 = new System.Windows.Forms.Button();
            this.photoPathText7 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // photoInfoPathLab
            // 
            this.photoInfoPathLab.AutoSize = true;
            this.photoInfoPathLab.BackColor = System.Drawing.Color.Transparent;
            this.photoInfoPathLab.ForeColor = System.Drawing.Color.White;
            this.photoInfoPathLab.Location = new System.Drawing.Point(49, 318);
            this.photoInfoPathLab.Name = "photoInfoPathLab";
            this.photoInfoPathLab.Size = new System.Drawing.Size(89, 12);
            this.photoInfoPathLab.TabIndex = 79;
            this.photoInfoPathLab.Text = "视频信息目录：";
            // 
            // choosePhotoInfoPathBtn
            // 
            this.choosePhotoInfoPathBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoInfoPathBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoInfoPathBtn.ForeColor = System.Drawing.Color.White;
            this.choosePhotoInfoPathBtn.Location = new System.Drawing.Point(581, 312);
            this.choosePhotoInfoPathBtn.Name = "choosePhotoInfoPathBtn";
            this.choosePhotoInfoPathBtn.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoInfoPathBtn.TabIndex = 78;
            this.choosePhotoInfoPathBtn.Text = "浏览";
            this.choosePhotoInfoPathBtn.UseVisualStyleBackColor = true;
            this.choosePhotoInfoPathBtn.Click += new System.EventHandler(this.choosePhotoInfoPathBtn_Click);
            // 
            // choosePhotoPathBtn6
            // 
            this.choosePhotoPathBtn6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn6.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn6.Location = new System.Drawing.Point(581, 226);
            this.choosePhotoPathBtn6.Name = "choosePhotoPathBtn6";
            this.choosePhotoPathBtn6.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn6.TabIndex = 77;
            this.choosePhotoPathBtn6.Text = "浏览";
            this.choosePhotoPathBtn6.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn6.Click += new System.EventHandler(this.choosePhotoPathBtn6_Click);
            // 
            // choosePhotoPathBtn5
            // 
            this.choosePhotoPathBtn5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn5.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn5.Location = new System.Drawing.Point(581, 185);
            this.choosePhotoPathBtn5.Name = "choosePhotoPathBtn5";
            this.choosePhotoPathBtn5.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn5.TabIndex = 76;
            this.choosePhotoPathBtn5.Text = "浏览";
            this.choosePhotoPathBtn5.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn5.Click += new System.EventHandler(this.choosePhotoPathBtn5_Click);
            // 
            // choosePhotoPathBtn4
            // 
            this.choosePhotoPathBtn4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn4.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn4.Location = new System.Drawing.Point(581, 145);
            this.choosePhotoPathBtn4.Name = "choosePhotoPathBtn4";
            this.choosePhotoPathBtn4.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn4.TabIndex = 75;
            this.choosePhotoPathBtn4.Text = "浏览";
            this.choosePhotoPathBtn4.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn4.Click += new System.EventHandler(this.choosePhotoPathBtn4_Click);
            // 
            // choosePhotoPathBtn3
            // 
            this.choosePhotoPathBtn3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn3.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn3.Location = new System.Drawing.Point(581, 105);
            this.choosePhotoPathBtn3.Name = "choosePhotoPathBtn3";
            this.choosePhotoPathBtn3.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn3.TabIndex = 74;
            this.choosePhotoPathBtn3.Text = "浏览";
            this.choosePhotoPathBtn3.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn3.Click += new System.EventHandler(this.choosePhotoPathBtn3_Click);
            // 
            // choosePhotoPathBtn2
            // 
            this.choosePhotoPathBtn2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn2.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn2.Location = new System.Drawing.Point(581, 64);
            this.choosePhotoPathBtn2.Name = "choosePhotoPathBtn2";
            this.choosePhotoPathBtn2.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn2.TabIndex = 73;
            this.choosePhotoPathBtn2.Text = "浏览";
            this.choosePhotoPathBtn2.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn2.Click += new System.EventHandler(this.choosePhotoPathBtn2_Click);
            // 
            // photoInfoPathText
            // 
            this.photoInfoPathText.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoInfoPathText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoInfoPathText.Location = new System.Drawing.Point(144, 313);
            this.photoInfoPathText.Name = "photoInfoPathText";
            this.photoInfoPathText.Size = new System.Drawing.Size(403, 21);
            this.photoInfoPathText.TabIndex = 72;
            // 
            // photoPathText6
            // 
            this.photoPathText6.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText6.Location = new System.Drawing.Point(144, 228);
            this.photoPathText6.Name = "photoPathText6";
            this.photoPathText6.Size = new System.Drawing.Size(403, 21);
            this.photoPathText6.TabIndex = 71;
            // 
            // photoPathText5
            // 
            this.photoPathText5.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText5.Location = new System.Drawing.Point(144, 188);
            this.photoPathText5.Name = "photoPathText5";
            this.photoPathText5.Size = new System.Drawing.Size(403, 21);
            this.photoPathText5.TabIndex = 70;
            // 
            // photoPathText4
            // 
            this.photoPathText4.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText4.Location = new System.Drawing.Point(144, 148);
            this.photoPathText4.Name = "photoPathText4";
            this.photoPathText4.Size = new System.Drawing.Size(403, 21);
            this.photoPathText4.TabIndex = 69;
            // 
            // photoPathText3
            // 
            this.photoPathText3.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText3.Location = new System.Drawing.Point(144, 108);
            this.photoPathText3.Name = "photoPathText3";
            this.photoPathText3.Size = new System.Drawing.Size(403, 21);
            this.photoPathText3.TabIndex = 68;
            // 
            // photoPathText2
            // 
            this.photoPathText2.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText2.Location = new System.Drawing.Point(144, 68);
            this.photoPathText2.Name = "photoPathText2";
            this.photoPathText2.Size = new System.Drawing.Size(403, 21);
            this.photoPathText2.TabIndex = 67;
            // 
            // cancelBtn
            // 
            this.cancelBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelBtn.ForeColor = System.Drawing.Color.White;
            this.cancelBtn.Location = new System.Drawing.Point(433, 388);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 27);
            this.cancelBtn.TabIndex = 66;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // uploadBtn
            // 
            this.uploadBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.uploadBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uploadBtn.ForeColor = System.Drawing.Color.White;
            this.uploadBtn.Location = new System.Drawing.Point(224, 388);
            this.uploadBtn.Name = "uploadBtn";
            this.uploadBtn.Size = new System.Drawing.Size(75, 27);
            this.uploadBtn.TabIndex = 65;
            this.uploadBtn.Text = "确定";
            this.uploadBtn.UseVisualStyleBackColor = true;
            this.uploadBtn.Click += new System.EventHandler(this.uploadBtn_Click);
            // 
            // choosePhotoPathBtn1
            // 
            this.choosePhotoPathBtn1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn1.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn1.Location = new System.Drawing.Point(581, 25);
            this.choosePhotoPathBtn1.Name = "choosePhotoPathBtn1";
            this.choosePhotoPathBtn1.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn1.TabIndex = 64;
            this.choosePhotoPathBtn1.Text = "浏览";
            this.choosePhotoPathBtn1.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn1.Click += new System.EventHandler(this.choosePhotoPathBtn1_Click);
            // 
            // photoPathText1
            // 
            this.photoPathText1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText1.Location = new System.Drawing.Point(144, 28);
            this.photoPathText1.Name = "photoPathText1";
            this.photoPathText1.Size = new System.Drawing.Size(403, 21);
            this.photoPathText1.TabIndex = 63;
            // 
            // photoPathLab
            // 
            this.photoPathLab.AutoSize = true;
            this.photoPathLab.BackColor = System.Drawing.Color.Transparent;
            this.photoPathLab.ForeColor = System.Drawing.Color.White;
            this.photoPathLab.Location = new System.Drawing.Point(49, 31);
            this.photoPathLab.Name = "photoPathLab";
            this.photoPathLab.Size = new System.Drawing.Size(89, 12);
            this.photoPathLab.TabIndex = 62;
            this.photoPathLab.Text = "七组视频目录：";
            // 
            // btnSetPath
            // 
            this.btnSetPath.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSetPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetPath.ForeColor = System.Drawing.Color.White;
            this.btnSetPath.Location = new System.Drawing.Point(455, 345);
            this.btnSetPath.Name = "btnSetPath";
            this.btnSetPath.Size = new System.Drawing.Size(92, 27);
            this.btnSetPath.TabIndex = 80;
            this.btnSetPath.Text = "设为默认目录";
            this.btnSetPath.UseVisualStyleBackColor = true;
            this.btnSetPath.Click += new System.EventHandler(this.btnSetPath_Click);
            // 
            // btnClearPath
            // 
            this.btnClearPath.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnClearPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearPath.ForeColor = System.Drawing.Color.White;
            this.btnClearPath.Location = new System.Drawing.Point(358, 345);
            this.btnClearPath.Name = "btnClearPath";
            this.btnClearPath.Size = new System.Drawing.Size(91, 27);
            this.btnClearPath.TabIndex = 81;
            this.btnClearPath.Text = "清除默认目录";
            this.btnClearPath.UseVisualStyleBackColor = true;
            this.btnClearPath.Click += new System.EventHandler(this.btnClearPath_Click);
            // 
            // choosePhotoPathBtn7
            // 
            this.choosePhotoPathBtn7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.choosePhotoPathBtn7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePhotoPathBtn7.ForeColor = System.Drawing.Color.White;
            this.choosePhotoPathBtn7.Location = new System.Drawing.Point(580, 268);
            this.choosePhotoPathBtn7.Name = "choosePhotoPathBtn7";
            this.choosePhotoPathBtn7.Size = new System.Drawing.Size(86, 27);
            this.choosePhotoPathBtn7.TabIndex = 83;
            this.choosePhotoPathBtn7.Text = "浏览";
            this.choosePhotoPathBtn7.UseVisualStyleBackColor = true;
            this.choosePhotoPathBtn7.Click += new System.EventHandler(this.choosePhotoPathBtn7_Click);
            // 
            // photoPathText7
            // 
            this.photoPathText7.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.photoPathText7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photoPathText7.Location = new System.Drawing.Point(143, 270);
            this.photoPathText7.Name = "photoPathText7";
            this.photoPathText7.Size = new System.Drawing.Size(403, 21);
            this.photoPathText7.TabIndex = 82;
            // 
            // ClientMainProForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(740, 433);
            this.ControlBox = false;
            this.Controls.Add(this.choosePhotoPathBtn7);
            this.Controls.Add(this.photoPathText7);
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
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(756, 471);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(756, 471);
            this.Name = "ClientMainProForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "视频信息";
            this.Load += new System.EventHandler(this.ClientMainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
    }
}
