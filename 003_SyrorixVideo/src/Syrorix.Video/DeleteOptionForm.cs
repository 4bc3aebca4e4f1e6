/*
 * Asks whether to delete all camera data or only video data, confirms with a message box, then
 * hands a copy of the path list and the chosen DelType to FormDelete. Only when FormDelete returns
 * OK are the IsDel and DelType run-record values reset, isSave set and this form closed; a cancel
 * leaves this form open for another choice.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video
{
    public partial class DeleteOptionForm : Form
    {
        private ArrayList pathArray;
        /// <summary>
        /// Callers can read this after the dialog closes; it stays false unless a FormDelete run
        /// returned OK.
        /// </summary>
        public bool isSave = false;

        public DeleteOptionForm(ArrayList ar)
        {
            InitializeComponent();
            pathArray = ar;
        }

        private void btnDelAll_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要删除相机内全部数据吗？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                DelCameraData(DelType.全部);
            }
        }

        private void btnDelVideo_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要删除相机内视频数据吗？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                DelCameraData(DelType.视频);
            }
        }

        private void DelCameraData(DelType delType)
        {
            // FormDelete gets its own ArrayList, so changes it makes to the list do not reach
            // pathArray, though the elements are the same references.
            ArrayList newPathArray = new ArrayList();
            for (int i = 0; i < pathArray.Count; i++)
            {
                newPathArray.Add(pathArray[i]);
            }

            FormDelete form = new FormDelete(newPathArray, delType);
            if (form.ShowDialog() == DialogResult.OK)
            {
                Base.IO.RunRecordIni.IsDel = "0";
                Base.IO.RunRecordIni.DelType = "";
                MessageBox.Show("清空相机数据成功！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isSave = true;
                Close();
            }
            // The FormDelete dialog is disposed whether or not it succeeded.
            form.Dispose();
        }

    }
}
