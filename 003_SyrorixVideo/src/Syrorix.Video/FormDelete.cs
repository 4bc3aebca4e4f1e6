/*
 * Deletes data for a list of paths on a background thread while a timer copies a shared counter
 * into the progress bar. The last list entry is handled as the info folder and each earlier entry
 * as a data folder whose subfolders are removed. In AllData mode every subfolder except MISC goes
 * and INFO.TXT and CONT.TXT are deleted; in Video mode only VIDEO subfolders go, CONT is edited
 * and INFO.TXT is rewritten. When the worker finishes, it sets DialogResult to Cancel if any step
 * failed and OK otherwise, then closes the form.
 */
namespace Syrorix.Video
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Syrorix.Video.Base.IO;
    using Syrorix.Video.Base;
    using Syrorix.Video.DataEntity;

    /// <remarks>
    /// 删除功能
    /// 1.判断模式(删除全部、删除视频)
    /// </remarks>
    public class FormDelete : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Number of paths handled so far; the worker thread writes it and timer1_Tick reads it on
        /// the UI thread.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Set by any failed delete or CONT edit; it decides the DialogResult.
        /// </summary>
        private bool isFail = false;
        /// <summary>
        /// The last element is the info path and the rest are data folders, so the list needs at
        /// least one element because Count - 1 is indexed.
        /// </summary>
        private ArrayList pathArray;
        private DelType delType;
        private ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;

        public FormDelete(ArrayList ar, DelType type)
        {
            InitializeComponent();
            pathArray = ar;
            delType = type;
            // The mode name is stored in RunRecordIni as soon as the form is built, before any
            // deletion runs.
            RunRecordIni.DelType = type.ToString();
        }

        private void FormDelete_Load(object sender, EventArgs e)
        {
            // AllData skips the check, while Video mode proceeds only if CommonOperation.CheckInfo
            // accepts the info path; otherwise the form closes without setting a DialogResult.
            if (delType == DelType.AllData || (delType == DelType.Video && CommonOperation.CheckInfo(pathArray[pathArray.Count - 1].ToString())))
            {
                RunRecordIni.IsDel = "1";
                // One step per path, so three data folders plus the info path give a Maximum of 4.
                progressBar1.Maximum = pathArray.Count;
                // The deletion runs off the UI thread, so the timer can keep repainting the
                // progress bar.
                Thread thread = new Thread(new ThreadStart(DeleteInfo));
                thread.IsBackground = true;
                thread.Start();
                timer1.Start();
            }
            else
            {
                MessageBox.Show("检测到Info文件错误无法执行删除操作！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.Close();
            }
        }

        private void DeleteInfo()
        {
            for (int i = 0; i < pathArray.Count - 1; i++)//删除文件夹
            {
                deletePhoto(pathArray[i].ToString()); 
            }
            deleteInfo(pathArray[pathArray.Count - 1].ToString());//删除.txt文件
            // The form must be closed on its own UI thread, so the close is marshalled with
            // BeginInvoke.
            this.BeginInvoke(new Action(() =>
            {
                this.DialogResult = isFail ? DialogResult.Cancel : DialogResult.OK;
                this.Close();
            }));
        }

        //delete picture
        //只要不包含"MISC"就删除...
        private void deletePhoto(string path)
        {
            // A missing folder only shows a message; it does not set isFail, and index still
            // advances.
            if (Directory.Exists(path))//DeleteImages
            {
                DirectoryInfo pInfo = new DirectoryInfo(path);
                DirectoryInfo[] pArray = pInfo.GetDirectories();
                foreach (DirectoryInfo p in pArray)
                {
                    if (delType == DelType.AllData)
                    {
                        if (p.Name != "MISC")
                        {
                            try
                            {
                                Directory.Delete(p.FullName, true);
                            }
                            catch (Exception ex)
                            {
                                isFail = true;
                                MessageBox.Show(string.Format("删除数据失败,路径:{0},异常信息:{1}", p.FullName, ex.Message), "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else if (delType == DelType.Video)
                    {
                        if (p.Name == "VIDEO")
                        {
                            try
                            {
                                Directory.Delete(p.FullName, true);
                            }
                            catch (Exception ex)
                            {
                                isFail = true;
                                MessageBox.Show(string.Format("删除数据失败,路径:{0},异常信息:{1}", p.FullName, ex.Message), "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(path + ",该路径不存在！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // The counter moves once per path, whether or not anything was deleted.
            index++;
        }

        private void deleteInfo(string path)
        {
            int frame, second;
            string type;
            try
            {
                if (Directory.Exists(path))//DeleteTXT
                {
                    if (delType == DelType.AllData)
                    {
                        File.Delete(path + @"\INFO.TXT");
                        File.Delete(path + @"\CONT.TXT");
                    }
                    else if (delType == DelType.Video)
                    {
                        // The updated INFO content is written back only after EditCONT succeeds
                        // with the frame and second values returned here.
                        IList<string> content = CommonOperation.GetInfoVideo(path, out frame, out second, out type, true);
                        if (CommonOperation.EditCONT(path, frame, second))
                        {
                            File.WriteAllLines(path + @"\INFO.TXT", content);
                        }
                        else
                        {
                            isFail = true;
                            MessageBox.Show("修改CONT文件失败,请重试删除操作", "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(path + ",该路径不存在！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // If an exception is thrown, this increment is skipped, so the bar stays one step
                // short of Maximum.
                index++;
            }
            catch (Exception ex)
            {
                isFail = true;
                MessageBox.Show(string.Format("清空信息数据失败,路径:{0},异常信息:{1}", path, ex.Message), "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each tick copies the worker's counter, which never exceeds the number of paths set
            // as Maximum.
            progressBar1.Value = index;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Maximum = 7;
            this.progressBar1.MaximumSize = new System.Drawing.Size(415, 23);
            this.progressBar1.MinimumSize = new System.Drawing.Size(415, 23);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(415, 23);
            this.progressBar1.TabIndex = 0;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(439, 48);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(455, 86);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(455, 86);
            this.Name = "FormDelete";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据删除中";
            this.Load += new System.EventHandler(this.FormDelete_Load);
            this.ResumeLayout(false);

        }
    }
}
