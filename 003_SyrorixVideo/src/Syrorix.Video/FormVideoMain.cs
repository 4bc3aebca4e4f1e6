/*
 * Runs the main panorama-stitching window. It locates a camera's info drive and six storage
 * sources, lists each camera's recorded sections, loads one section at a time into a
 * StitchVideoOperation, and starts or resumes the output. Sources come from three places:
 * timer1_Tick polling, the manual ClientMainForm dialog, or a saved RunRecordIni record read in
 * setLoad. Each of these fills infoPath, sn, photoArrayPaths and the videoPathN fields.
 * SetVideoCount then builds the per-camera section lists that GoVideo indexes, and GoVideo hands
 * six files to stitchOper. Results come back through stitchOper events, most of them marshalled
 * with BeginInvoke, and fill in the thumbnails, sync frames, range bars and preview.
 */
using ValnoLio.Frameworks;
using ValnoLio.Frameworks.Configuration;
using ValnoLio.Frameworks.Logger;
using ValnoLio.Frameworks.WindowsUI.DoBusiness;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.Base;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.Base.WindowsPortableDevice;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video
{
    public partial class FormVideoMain : FormBase
    {

        /// <summary>
        /// Folder on the drive that holds CameraVersion.txt, info.txt, VideoTemplate.txt and the
        /// VideoTemplate folder. The empty string means no info drive is known yet. timer1_Tick and
        /// IdentifyCamera accept a drive as the info drive only while this is empty, and
        /// InitializationVideo resets it to empty.
        /// </summary>
        private string infoPath = "";
        /// <summary>
        /// Per-camera sources, slot N for camera N. The empty string marks a slot not yet found,
        /// and timer1_Tick keeps searching while any slot is empty. Detection stores a drive root
        /// or whatever WpdCommon.CheckPhoto returns; GoVideo later replaces these with the chosen
        /// section's files.
        /// </summary>
        string videoPath1 = "";
        string videoPath2 = "";
        string videoPath3 = "";
        string videoPath4 = "";
        string videoPath5 = "";
        string videoPath6 = "";

        Hashtable sdHashTable = new Hashtable();

        /// <summary>
        /// Created in setLoad before any handler or GoVideo runs. Every load, preview, sync and
        /// output request goes through it, and its events feed the stitchOper_ handlers below.
        /// </summary>
        private Syrorix.Video.Base.StitchVideoOperation stitchOper;
        /// <summary>
        /// True while timer1_Tick is still searching for sources. It becomes false once all six
        /// slots are filled, and true again when the info drive disappears. Each tick therefore
        /// either searches or watches for removal.
        /// </summary>
        private bool isTimeer = true;
        /// <summary>
        /// Set when SetVideoCount finds no usable section. buttonDelete_Click then allows clearing
        /// even though buttonStart is disabled.
        /// </summary>
        private bool isDateNull = false;
        /// <summary>
        /// Zero-based section currently loaded, as passed to GoVideo. SetRunRecord saves it as
        /// RunRecordIni.Section, while textBoxIndex shows the one-based number.
        /// </summary>
        private int videoIndex = 0;
        /// <summary>
        /// Largest and smallest of the six per-camera start frames. Track bar values are raw frame
        /// positions, so time labels subtract maxSyncFrame, and buttonStart_Click uses both values
        /// to size the output. GoVideo zeroes them; stitchOper_SetFrameEvent and RefreshVideo
        /// update them.
        /// </summary>
        private int maxSyncFrame = 0;
        private int minSyncFrame = 0;

        #region 视频集合
        /// <summary>
        /// 视频集合1
        /// </summary>
        List<VideoEntity> drive1_List;
        /// <summary>
        /// 视频集合2
        /// </summary>
        List<VideoEntity> drive2_List;
        /// <summary>
        /// 视频集合3
        /// </summary>
        List<VideoEntity> drive3_List;
        /// <summary>
        /// 视频集合4
        /// </summary>
        List<VideoEntity> drive4_List;
        /// <summary>
        /// 视频集合5
        /// </summary>
        List<VideoEntity> drive5_List;
        /// <summary>
        /// 视频集合6
        /// </summary>
        List<VideoEntity> drive6_List;
        #endregion 视频集合

        /// <summary>
        /// Six camera sources in camera order. They are the inputs to CommonOperation.GetVideoPath
        /// and GetVideoSubsection and are saved by SetRunRecord. SetRunRecord and
        /// buttonDelete_Click read positions 0 to 5 directly.
        /// </summary>
        public List<string> photoArrayPaths;
        /// <summary>
        /// First line of CameraVersion.txt. Whether it contains TE-SE-3 or TEPCSE3 selects the
        /// WpdCommon route for detection, section counting and file loading.
        /// </summary>
        private string sn;
        /// <summary>
        /// Filled by CommonOperation.GetVideoInfoText in SetVideoCount. Each entry is a
        /// comma-separated string: its first field is a one-based section number, and fields 2 to 7
        /// hold one flag per camera. ClearErrorVideo and RemoveVideo read these entries.
        /// </summary>
        private ArrayList errorAr;

        /// <summary>
        /// Template file the preview is stitched with. It is one of: a file under
        /// infoPath\VideoTemplate, a file imported through buttonTemplate_Click, or the adjusted
        /// Temp\Project2.pts. buttonUseTemp_Click stores it when the segment entry is selected.
        /// </summary>
        private string TempPath;
        /// <summary>
        /// Set to Temp\Project.pts whenever stitchOper_ShowStitchImgEvent fires. It is the copy
        /// source for segment templates and the input of FormTempAdjust. It stays null until a
        /// first preview result arrives, which btnTempAdjust_Click checks for.
        /// </summary>
        private string LocalTempPath;
        /// <summary>
        /// Holds per-frame template copies named Project_&lt;frame&gt;.pts. LoadTemplates parses
        /// the frame back out of each name, and ClearTemplates deletes the whole folder.
        /// </summary>
        private string TempDirPath = Application.StartupPath + "\\Temp\\templates";
        /// <summary>
        /// Passed to stitchOper.ShowStitchImage together with TempPath. It is true for templates
        /// listed from the camera's VideoTemplate folder and false after importing or adjusting a
        /// template.
        /// </summary>
        private bool isEncrypt = true;

        /// <summary>
        /// Ground-fill settings received from FillForm through fillForm_ApplyFillEvent;
        /// fillProportion is the dialog height divided by 380. stitchOper_CompleteEvent clears all
        /// three unless isApplyAllVideo is set, so by default they last for one output.
        /// </summary>
        private bool isFill = false;
        private string fillPath = "";
        private decimal fillProportion = 0;
        private bool isApplyAllVideo = false;

        /// <summary>
        /// Saved to RunRecordIni.IsAutoDetection. On resume, setLoad uses it to choose between
        /// detecting the drives again and reopening the saved paths. buttonVideo_Click sets it to
        /// false after a manual choice.
        /// </summary>
        private bool IsAutoDetection = true;
        private bool isPreviewMouseUp = false;

        /// <summary>
        /// Read once from configuration. It is subtracted from each frame count reported to
        /// stitchOper_SingleVideoLoadedEvent, which shortens the range offered on the track bars.
        /// </summary>
        private int ReduceFrame = Convert.ToInt32(AppOperatorFace.Instance.GetValue("ReduceFrame"));

        public FormVideoMain()
        {
            // All setup beyond the designer layout waits for the Load and Shown events.
            InitializeComponent();
        }

        /// <summary>
        /// Ends leftover external processes and deletes cached preview files from an earlier
        /// session. It then makes each loading label a child of its camera picture box.
        /// </summary>
        private void FormVideoMain_Load(object sender, EventArgs e)
        {
            //处理进程
            DealProcess(true);

            // With the picture box as parent, the label's transparent background shows the video
            // frame rather than the group box. The label's Location is now measured from the
            // picture box's corner.
            labelVideo1.Parent = pictureBox1;
            labelVideo2.Parent = pictureBox2;
            labelVideo3.Parent = pictureBox3;
            labelVideo4.Parent = pictureBox4;
            labelVideo5.Parent = pictureBox5;
            labelVideo6.Parent = pictureBox6;
        }

        /// <summary>
        /// setLoad runs only once the window has been shown, so its prompts and a possible
        /// Environment.Exit happen over a visible window.
        /// </summary>
        private void FormVideoMain_Shown(object sender, EventArgs e)
        {
            setLoad();
        }

        #region 处理进程

        /// <summary>
        /// Passes a fixed list of process names to CommonOperation.DealProcess; with isDelete it
        /// also deletes cached preview files. Any exception is logged and swallowed, so a failure
        /// on one name skips the remaining names and the deletion. buttonEnd_Click calls it without
        /// isDelete after stopping output.
        /// </summary>
        private void DealProcess(bool isDelete = false)
        {
            try
            {
                CommonOperation.DealProcess("s");
                CommonOperation.DealProcess("s_cuda");
                CommonOperation.DealProcess("ffmpeg");
                CommonOperation.DealProcess("ffplay");
                CommonOperation.DealProcess("PTGui");
                CommonOperation.DealProcess("hspt");
                CommonOperation.DealProcess("hsprpt");

                if (isDelete)
                {
                    DeletePreTempFile();
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// 删除上次产生的缓存
        /// </summary>
        private void DeletePreTempFile()
        {
            // Deletes the three cached files in Temp that a preview leaves behind. Project.jpg is
            // the same file that stitchOper_CompleteEvent and the fill code later display. Missing
            // files are skipped. comboBoxModel_SelectedIndexChanged also calls this when the mode
            // changes.
            string imgPath = Application.StartupPath + "\\Temp\\Project.jpg";
            if (System.IO.File.Exists(imgPath))
            {
                System.IO.File.Delete(imgPath);
            }

            string lastPtsPath = Application.StartupPath + "\\Temp\\6pt4.xml";
            if (System.IO.File.Exists(lastPtsPath))
            {
                System.IO.File.Delete(lastPtsPath);
            }

            string ptsPath = Application.StartupPath + "\\Temp\\6pt3.xml";
            if (System.IO.File.Exists(ptsPath))
            {
                System.IO.File.Delete(ptsPath);
            }
        }

        #endregion

        #region 界面加载
        /// <summary>
        /// Either resumes an unfinished output from the RunRecordIni record or prepares a fresh
        /// session. Resuming requires IsRun to be 1, the Backup folder to exist and a Yes answer;
        /// it then rebuilds every setting the record holds and returns early. Otherwise the record
        /// is cleared, stitchOper is created with no info drive, and timer1 starts searching.
        /// Exceptions are logged and shown.
        /// </summary>
        private void setLoad()
        {
            try
            {
                // A delete operation left its flag set. The warning is shown once, and resetting
                // IsDel and DelType stops it from repeating on the next launch.
                if (RunRecordIni.IsDel == "1")
                {
                    MessageBox.Show("检测到上次删除相机数据异常,可能会影响到相机的正常使用,请接入相机重试删除操作!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    RunRecordIni.IsDel = "0";
                    RunRecordIni.DelType = "";
                }

                int frameCount = 0;
                // Turns off the WinForms cross-thread check. Code that sets control properties
                // without BeginInvoke, such as stitchOper_VideoLoadedEvent, then raises no
                // InvalidOperationException if it runs on another thread.
                CheckForIllegalCrossThreadCalls = false;
                // Both selections happen before cmbCode_SelectedIndexChanged is attached. The bit
                // rate controls therefore stay hidden as the designer left them, and
                // cmbBitRate.Text starts as 24000.
                cmbBitRate.SelectedIndex = 0;
                cmbCode.SelectedIndex = 0;

                cmbCode.SelectedIndexChanged += cmbCode_SelectedIndexChanged;

                // The list is still empty here, so this binds six widths and selects index 2, the
                // 4000 entry.
                BindCmdResolution();

                // IsRun is 1 only between SetRunRecord at the start of an output and the stop or
                // completion handler. A 1 here therefore marks an output that ended without
                // either.
                if (RunRecordIni.IsRun == "1")
                {
                    string outPath = RunRecordIni.OutPath + "\\PanoramaVideo\\Backup";
                    if (System.IO.Directory.Exists(outPath))
                    {
                        DialogResult result = MessageBox.Show(this, "系统检测到未拼接完成的视频是否继续拼合?", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            // The saved IsAutoDetection choice decides how sources are found
                            // again. Auto detection scans now and, if any of the seven sources is
                            // missing, ends the process with Environment.Exit, which does not
                            // raise FormClosing. The manual branch reopens the saved paths
                            // instead.
                            if (RunRecordIni.IsAutoDetection == "1")
                            {
                                //重新识别相机
                                if (!IdentifyCamera())
                                {
                                    MessageBox.Show("未能识别到相机,请将相机接入后重新启动程序!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    Environment.Exit(0);
                                }
                            }
                            else
                            {
                                // Unchecking fires checkBoxVideo_CheckedChanged, which here only
                                // enables buttonVideo. timer1_Tick stays idle for this session.
                                checkBoxVideo.Checked = false;

                                string perInfoPath = RunRecordIni.InfoPath;
                                // Each saved path must still exist. The first missing one ends
                                // setLoad before stitchOper is created and before timer1 is
                                // started.
                                if (!System.IO.Directory.Exists(perInfoPath))
                                {
                                    MessageBox.Show("系统未能找到信息盘文件");
                                    return;
                                }

                                string perVideoPath1 = RunRecordIni.VideoPath1;
                                if (!System.IO.Directory.Exists(perVideoPath1))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘1");
                                    return;
                                }

                                string perVideoPath2 = RunRecordIni.VideoPath2;
                                if (!System.IO.Directory.Exists(perVideoPath2))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘2");
                                    return;
                                }

                                string perVideoPath3 = RunRecordIni.VideoPath3;
                                if (!System.IO.Directory.Exists(perVideoPath3))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘3");
                                    return;
                                }

                                string perVideoPath4 = RunRecordIni.VideoPath4;
                                if (!System.IO.Directory.Exists(perVideoPath4))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘4");
                                    return;
                                }

                                string perVideoPath5 = RunRecordIni.VideoPath5;
                                if (!System.IO.Directory.Exists(perVideoPath5))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘5");
                                    return;
                                }

                                string perVideoPath6 = RunRecordIni.VideoPath6;
                                if (!System.IO.Directory.Exists(perVideoPath6))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘6");
                                    return;
                                }


                                infoPath = perInfoPath;
                                videoPath1 = perVideoPath1;
                                videoPath2 = perVideoPath2;
                                videoPath3 = perVideoPath3;
                                videoPath4 = perVideoPath4;
                                videoPath5 = perVideoPath5;
                                videoPath6 = perVideoPath6;
                            }

                            //计算已生成的帧数,将影响到输出视频总进度条的进度
                            string outBackupPath = RunRecordIni.OutPath + "\\PanoramaVideo\\Backup";
                            // The frame total of the partial output files becomes the starting
                            // count of the new StitchVideoOperation. GetStitchFrame may delete
                            // stray files in Backup while counting.
                            frameCount = GetStitchFrame(outBackupPath);

                            CheckForIllegalCrossThreadCalls = false;
                            // Same subscriptions as the fresh-session branch. They are attached
                            // before GoVideo below starts loading, so the load results reach these
                            // handlers.
                            stitchOper = new StitchVideoOperation(infoPath, frameCount);
                            stitchOper.CompleteEvent += new Action(stitchOper_CompleteEvent);
                            stitchOper.SetFrameEvent += new Action<int, int>(stitchOper_SetFrameEvent);
                            stitchOper.VideoLoadedEvent += new Action(stitchOper_VideoLoadedEvent);
                            stitchOper.SingleVideoLoadedEvent += new Action<int, Image, long>(stitchOper_SingleVideoLoadedEvent);
                            stitchOper.ShowStitchImgEvent += new Action<Image>(stitchOper_ShowStitchImgEvent);
                            stitchOper.ProgressEvent += new Action<int>(stitchOper_ProgressEvent);
                            stitchOper.StopStitchEvent += new Action(stitchOper_StopStitchEvent);
                            stitchOper.ErrorMessageEvent += new Action<string>(stitchOper_ErrorMessageEvent);
                            stitchOper.InitVideoInfoTimeOut += new Action<bool>(stitchOper_InitVideoInfoTimeOut);
                            stitchOper.StitchFillCompleteEvent += new Action<string>(stitchOper_StitchFillCompleteEvent);


                            // sn comes from the info drive's CameraVersion.txt, the same file that
                            // detection reads.
                            string verPath = infoPath + "\\CameraVersion.txt";
                            IList<string> verArray = CommonOperation.GetInfoText(verPath);
                            sn = verArray[0];

                            // The order must match camera numbers, because SetVideoCount and
                            // GoVideo use positions 0 to 5 for cameras 1 to 6.
                            photoArrayPaths = new List<string>();
                            photoArrayPaths.Add(videoPath1);
                            photoArrayPaths.Add(videoPath2);
                            photoArrayPaths.Add(videoPath3);
                            photoArrayPaths.Add(videoPath4);
                            photoArrayPaths.Add(videoPath5);
                            photoArrayPaths.Add(videoPath6);

                            // Rebinds the template list with the segment entry and reselects the
                            // saved index before the other saved values are restored.
                            setTemplate(true, Convert.ToInt32(RunRecordIni.CmbTemplate));
                            textBoxOutPath.Text = RunRecordIni.OutPath;
                            // SelectedValue matches the F_ID column bound by BindCmdResolution, so
                            // the saved width selects its row.
                            cmbResolution.SelectedValue = Convert.ToInt32(RunRecordIni.Resolution);
                            numericUpDownVideo1.Value =Convert.ToInt32(RunRecordIni.VideoStartFrame1);
                            numericUpDownVideo2.Value = Convert.ToInt32(RunRecordIni.VideoStartFrame2);
                            numericUpDownVideo3.Value = Convert.ToInt32(RunRecordIni.VideoStartFrame3);
                            numericUpDownVideo4.Value = Convert.ToInt32(RunRecordIni.VideoStartFrame4);
                            numericUpDownVideo5.Value = Convert.ToInt32(RunRecordIni.VideoStartFrame5);
                            numericUpDownVideo6.Value = Convert.ToInt32(RunRecordIni.VideoStartFrame6);
                            // The mode text is restored before comboBoxModel_SelectedIndexChanged
                            // is attached. Restoring it therefore neither deletes cached files nor
                            // re-renders the preview.
                            comboBoxModel.Text = RunRecordIni.CmbModel;
                            comboBoxModel.SelectedIndexChanged += comboBoxModel_SelectedIndexChanged;
                            // cmbCode_SelectedIndexChanged is already attached, so restoring index
                            // 1 shows the bit rate controls again.
                            cmbCode.SelectedIndex = Convert.ToInt32(RunRecordIni.RateType);
                            cmbBitRate.Text = RunRecordIni.Rate;
                            isFill = RunRecordIni.IsFill == "1" ? true : false;
                            fillPath = RunRecordIni.FillPath;
                            fillProportion = Convert.ToDecimal(RunRecordIni.FillProportion);
                            isApplyAllVideo = RunRecordIni.IsApplyAllVideo == "1" ? true : false;

                            // SetStitchType overwrites the out variable from comboBoxModel.Text.
                            // The type handed to stitchOper therefore follows the restored mode
                            // text, including FastPanorama for the third entry.
                            var runStitchType = RunRecordIni.CmbModel == "PTGUI" ? StitchType.PTGui : StitchType.Self;
                            SetStitchType(out runStitchType);
                            stitchOper.SetStitchType(runStitchType);

                            // SetVideoCount builds the six drive lists that GoVideo needs to pick
                            // the saved section.
                            if (SetVideoCount())
                            {
                                isDateNull = false;
                                // textBoxIndex is one-based while the saved Section is zero-based,
                                // so Section 2 shows as 3.
                                textBoxIndex.Text = (Convert.ToInt32(RunRecordIni.Section) + 1).ToString();
                                // isSync false keeps the TempPath chosen by setTemplate and passes
                                // false on to InitVideo. The saved start frames are then pushed
                                // back with SetCurrentFrame.
                                GoVideo(Convert.ToInt32(RunRecordIni.Section), false);
                                stitchOper.SetCurrentFrame(
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame1),
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame2),
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame3),
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame4),
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame5),
                                    Convert.ToInt32(RunRecordIni.VideoStartFrame6));
                                // GoVideo zeroed these two, so they are restored afterwards.
                                // showVideo then renders the saved start frame with the restored
                                // sync range.
                                maxSyncFrame = Convert.ToInt32(RunRecordIni.MaxSyncFrame);
                                minSyncFrame = Convert.ToInt32(RunRecordIni.MinSyncFrame);
                                showVideo(Convert.ToInt32(RunRecordIni.StartFrame));
                            }
                            else
                            {
                                isDateNull = true;
                            }

                            if (!System.IO.Directory.Exists(textBoxOutPath.Text))
                            {
                                MessageBox.Show("全景输出位置不存在!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            // Rebuilds TempInfo.tempList from the per-frame template copies the
                            // interrupted run left in TempDirPath.
                            if (System.IO.Directory.Exists(TempDirPath))
                            {
                                LoadTemplates();
                            }

                            // setVideoOperate(false) locks the editing areas. Then only
                            // buttonStart is re-enabled, with a non-idle caption.
                            // buttonStart_Click treats any caption other than the idle one as a
                            // resume and skips the new-output checks and SetRunRecord.
                            setVideoOperate(false);

                            buttonStart.Enabled = true;
                            buttonStart.Text = "继续生成";

                            // The third mode entry, which SetStitchType maps to FastPanorama, gets
                            // the same restricted setup as in comboBoxModel_SelectedIndexChanged:
                            // no segment entry, template tools disabled, code type 0 and four
                            // widths.
                            if (comboBoxModel.Text == "高速拼接")
                            {
                                setTemplate(false, comboboxTemplate.SelectedIndex);
                                btnTempAdjust.Enabled = false;
                                buttonUseTemp.Enabled = false;
                                btnTempList.Enabled = false;
                                buttonTemplate.Visible = false;
                                cmbCode.SelectedIndex = 0;
                                cmbCode.Enabled = false;
                                BindCmdResolution(false);
                            }

                            return;
                        }
                    }
                }
                // Index 0 is selected before the handler is attached, so the first mode setup does
                // not run comboBoxModel_SelectedIndexChanged.
                comboBoxModel.SelectedIndex = 0;
                comboBoxModel.SelectedIndexChanged += comboBoxModel_SelectedIndexChanged;

                // A launch that does not resume discards any leftover run flag and segment
                // templates.
                RunRecordIni.IsRun = "0";
                ClearTemplates();

                // infoPath is still empty and frameCount is 0 here. The section files reach
                // stitchOper later through GoVideo's AddVideo calls.
                stitchOper = new StitchVideoOperation(infoPath, frameCount);
                var stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGui : StitchType.Self;
                SetStitchType(out stitchType);
                stitchOper.SetStitchType(stitchType);
                stitchOper.CompleteEvent += new Action(stitchOper_CompleteEvent);
                stitchOper.SetFrameEvent += new Action<int, int>(stitchOper_SetFrameEvent);
                stitchOper.VideoLoadedEvent += new Action(stitchOper_VideoLoadedEvent);
                stitchOper.SingleVideoLoadedEvent += new Action<int, Image, long>(stitchOper_SingleVideoLoadedEvent);
                stitchOper.ShowStitchImgEvent += new Action<Image>(stitchOper_ShowStitchImgEvent);
                stitchOper.ProgressEvent += new Action<int>(stitchOper_ProgressEvent);
                stitchOper.StopStitchEvent += new Action(stitchOper_StopStitchEvent);
                stitchOper.ErrorMessageEvent += new Action<string>(stitchOper_ErrorMessageEvent);
                stitchOper.InitVideoInfoTimeOut += new Action<bool>(stitchOper_InitVideoInfoTimeOut);
                stitchOper.StitchFillCompleteEvent += new Action<string>(stitchOper_StitchFillCompleteEvent);
                // Starts the 2000 ms polling in timer1_Tick, which does work only while
                // checkBoxVideo is checked.
                timer1.Start();
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置拼接类型
        /// </summary>
        private void SetStitchType(out StitchType stitchType)
        {
            // Any text other than the first two mode entries yields FastPanorama, including empty
            // text. Callers pass an out variable, so any value it held before is ignored.
            if (comboBoxModel.Text == "PTGUI")
            {
                stitchType = StitchType.PTGui;
            }
            else if (comboBoxModel.Text == "自身")
            {
                stitchType = StitchType.Self;
            }
            else
            {
                stitchType = StitchType.FastPanorama;
            }
        }
        /// <summary>
        /// 合并预览图完成
        /// </summary>
        private void stitchOper_StitchFillCompleteEvent(string imagePath)
        {
            // An empty path means the fill preview failed. On Yes the same request is sent again
            // from Temp\Project.jpg with the current fill settings, and its result returns to this
            // handler. On No the chart stays empty. A non-empty path is shown in the chart.
            try
            {
                if (string.IsNullOrEmpty(imagePath))
                {
                    pictureBoxEffectChart.Image = null;
                    if (MessageBox.Show("预览图拼合失败!是否重试?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        string imgPath = Application.StartupPath + "\\Temp\\Project.jpg";

                        pictureBoxEffectChart.LoadingIco = true;
                        stitchOper.StitchFillPreview(imgPath, fillProportion, fillPath);
                    }
                }
                else
                {
                    pictureBoxEffectChart.ImagePath = imagePath;
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 视频信息加载超时
        /// </summary>
        /// <param name="isSync">是否同步</param>
        private void stitchOper_InitVideoInfoTimeOut(bool isSync)
        {
            // Marshals to the UI thread, shows the timeout notice, and then calls InitVideo with
            // the same isSync flag. A load that keeps timing out repeats this cycle once per
            // notice.
            CommonOperation.panoramaLogger.Debug("3333333！");
            this.BeginInvoke(new Action<bool>((param0) =>
            {
                MessageBox.Show("获取视频信息超时,此提示关闭后会尝试重新加载", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                stitchOper.InitVideo(isSync);
            }), isSync);
            CommonOperation.panoramaLogger.Debug("4444444！");
        }

        /// <summary>
        /// Rebuilds the segment template list from the file names in TempDirPath. The frame is the
        /// text between the last underscore and the last dot, so ...\Project_450.pts gives 450. A
        /// name without that pattern throws, which ends the loop; entries added before it are kept.
        /// </summary>
        private void LoadTemplates()
        {
            try
            {
                string[] pathArr = System.IO.Directory.GetFiles(TempDirPath);
                foreach (var path in pathArr)
                {
                    int idxS = path.LastIndexOf('_') + 1;
                    int length = path.LastIndexOf('.') - idxS;
                    int frame = Convert.ToInt32(path.Substring(idxS, length));

                    // Integer division at 30 frames per second drops the remainder. Frame 450
                    // gives 15 seconds, shown as 00:00:15, and frames 450 to 479 all show the same
                    // time point.
                    int seconds = frame / 30;
                    TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
                    string timePoint = string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString().PadLeft(2, '0'),
                        timeSpan.Minutes.ToString().PadLeft(2, '0'), timeSpan.Seconds.ToString().PadLeft(2, '0'));

                    TempInfo.tempList.Add(new TempInfoEntity()
                    {
                        TempPath = path,
                        LocalTempPath = path,
                        Frame = frame,
                        TimePoint = timePoint
                    });
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 码率变化
        /// </summary>
        private void cmbCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The second code entry shows the bit rate label, box and unit; any other selection
            // hides them. buttonStart_Click reads cmbBitRate.Text even while it is hidden, so its
            // default value then applies.
            if (cmbCode.SelectedIndex == 1)
            {
                //动态码率
                label20.Visible = true;
                label9.Visible = true;
                cmbBitRate.Visible = true;
            }
            else
            {
                label20.Visible = false;
                label9.Visible = false;
                cmbBitRate.Visible = false;
            }
        }

        /// <summary>
        /// 异常信息
        /// </summary>
        private void stitchOper_ErrorMessageEvent(string message)
        {
            // Marshals the message to the UI thread. BeginInvoke returns at once, so the raising
            // thread does not wait for the box to close.
            this.BeginInvoke(new Action<string>((param0) =>
            {
                MessageBox.Show(message, "异常信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }), message);
        }

        /// <summary>
        /// 停止拼接
        /// </summary>
        private void stitchOper_StopStitchEvent()
        {
            // Reverses what buttonStart_Click set. It clears the run flag, so the next launch
            // offers no resume, resets progress, restores the idle caption and unlocks the
            // controls.
            this.BeginInvoke(new Action(() =>
            {
                RunRecordIni.IsRun = "0";
                labelPro.Text = "0.00%";
                progressBarOut.Value = 0;
                buttonStart.Text = "开始生成";
                setVideoOperate(true);
            }));
        }

        /// <summary>
        /// -999 is a completion sentinel and is passed on to stitchOper_CompleteEvent, which
        /// marshals again. Other values up to progressBarOut.Maximum set the bar and the percent
        /// label, and larger values are dropped. For example, value 4933 with Maximum 9867 shows
        /// 49.99%.
        /// </summary>
        private void stitchOper_ProgressEvent(int value)
        {
            this.BeginInvoke(new Action<int>((param0) =>
            {
                if (value <= progressBarOut.Maximum)
                {
                    if (value == -999)
                    {
                        stitchOper_CompleteEvent();
                    }
                    else if (value <= progressBarOut.Maximum)
                    {
                        progressBarOut.Value = value;
                        labelPro.Text = string.Format("{0}%", Math.Round((Convert.ToDecimal(value) / Convert.ToDecimal(progressBarOut.Maximum)) * 100, 2));
                    }
                }
            }), value);
        }

        private void stitchOper_ShowStitchImgEvent(Image image)
        {
            try
            {
                // LocalTempPath is set before marshalling. It points at Temp\Project.pts as soon
                // as any preview result arrives, including a failed one.
                LocalTempPath = Application.StartupPath + "\\Temp\\Project.pts";
                this.BeginInvoke(new Action<Image>((param0) =>
                {
                    // Re-enables the preview bar that trackBarPreview_MouseUp disabled while this
                    // render was pending.
                    trackBarPreview.Enabled = true;
                    pictureBoxEffectChart.ImageDispose();
                    // A null image means stitching the preview failed. In FastPanorama mode the
                    // mode combo falls back to index 0, which runs
                    // comboBoxModel_SelectedIndexChanged and renders again. Otherwise output and
                    // fill stay disabled until a later successful preview unlocks them through
                    // setVideoOperate.
                    if (image == null)
                    {
                        if (comboBoxModel.Text == "高速拼接")
                        {
                            MessageBox.Show("您的电脑不配置不支持高速拼接（请更换GeForce GTX 950以上显卡并更新显卡驱动384.94以上）", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            comboBoxModel.SelectedIndex = 0;
                        }
                        else
                        {
                            MessageBox.Show("预览图拼合失败!(这可能是由于拼接超时或模版错误导致无法拼合引起)", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Controls are unlocked only when no output is running. During output
                            // the caption is different, and the lock set by buttonStart_Click
                            // stays.
                            if (buttonStart.Text == "开始生成")
                                setVideoOperate(true);
                            buttonStart.Enabled = false;
                            btnFill.Enabled = false;
                        }
                    }
                    else
                    {
                        // With fill on, this image is not shown. A fill version is composed from
                        // Temp\Project.jpg and arrives through stitchOper_StitchFillCompleteEvent.
                        if (isFill)
                        {
                            string fillImagePath = Application.StartupPath + "\\Temp\\Project.jpg";

                            stitchOper.StitchFillPreview(fillImagePath, fillProportion, fillPath);
                        }
                        else
                        {
                            pictureBoxEffectChart.Image = image;
                        }
                        if (buttonStart.Text == "开始生成")
                            setVideoOperate(true);
                    }
                }), image);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles one camera's first loaded frame. It shows the image, hides that camera's loading
        /// label and writes its usable frame count. The same count also sets the ranges of both
        /// range bars, the preview bar and progressBar2.
        /// </summary>
        private void stitchOper_SingleVideoLoadedEvent(int videoIndex, Image image, long frameCount)
        {
            try
            {
                // The subtraction happens before marshalling, so every control below sees the
                // reduced count. A reported 9030 with ReduceFrame 30 shows as 9000.
                frameCount = frameCount - ReduceFrame;
                this.BeginInvoke(new Action<int, Image, long>((param0, param1, param2) =>
                {
                    // stitchOper numbers cameras from 0. An index outside 0 to 5 skips the camera
                    // controls but still updates the ranges below.
                    if (videoIndex == 0)
                    {
                        pictureBox1.Image = image;
                        labelVideo1.Visible = false;
                        textBoxVideo1.Text = frameCount.ToString();
                    }
                    else if (videoIndex == 1)
                    {
                        pictureBox2.Image = image;
                        labelVideo2.Visible = false;
                        textBoxVideo2.Text = frameCount.ToString();
                    }
                    else if (videoIndex == 2)
                    {
                        pictureBox3.Image = image;
                        labelVideo3.Visible = false;
                        textBoxVideo3.Text = frameCount.ToString();
                    }
                    else if (videoIndex == 3)
                    {
                        pictureBox4.Image = image;
                        labelVideo4.Visible = false;
                        textBoxVideo4.Text = frameCount.ToString();
                    }
                    else if (videoIndex == 4)
                    {
                        pictureBox5.Image = image;
                        labelVideo5.Visible = false;
                        textBoxVideo5.Text = frameCount.ToString();
                    }
                    else if (videoIndex == 5)
                    {
                        pictureBox6.Image = image;
                        labelVideo6.Visible = false;
                        textBoxVideo6.Text = frameCount.ToString();
                    }

                    // 1000 is the designer default that GoVideo restores before each load, so the
                    // first camera to report sets the ranges. Later reports only lower them,
                    // leaving the shortest camera's count: reports of 9000 then 8950 end with
                    // maximum 8950. Setting Value to the maximum places the end at the last usable
                    // frame.
                    if (trackBarEnd.Maximum == 1000)
                    {
                        trackBarStart.Maximum = Convert.ToInt32(frameCount);
                        // A tick frequency of one twentieth of the count gives about twenty ticks,
                        // for example one every 450 frames for a count of 9000.
                        trackBarStart.TickFrequency = Convert.ToInt32(frameCount / 20);
                        trackBarPreview.Maximum = Convert.ToInt32(frameCount);
                        trackBarEnd.Maximum = Convert.ToInt32(frameCount);
                        trackBarEnd.Value = Convert.ToInt32(frameCount);
                        progressBar2.Maximum = Convert.ToInt32(frameCount);
                        progressBar2.Value = Convert.ToInt32(frameCount);
                    }
                    else if (frameCount < trackBarEnd.Maximum)
                    {
                        trackBarStart.Maximum = Convert.ToInt32(frameCount);
                        trackBarStart.TickFrequency = Convert.ToInt32(frameCount / 20);
                        trackBarPreview.Maximum = Convert.ToInt32(frameCount);
                        trackBarEnd.Maximum = Convert.ToInt32(frameCount);
                        trackBarEnd.Value = Convert.ToInt32(frameCount);
                        progressBar2.Maximum = Convert.ToInt32(frameCount);
                        progressBar2.Value = Convert.ToInt32(frameCount);
                    }

                    // While a resume is pending, the saved range is reapplied after each camera
                    // report, because a report can reset the end bar to a new maximum.
                    if (RunRecordIni.IsRun == "1")
                    {
                        trackBarStart.Value = Convert.ToInt32(RunRecordIni.StartFrame);
                        trackBarEnd.Value = Convert.ToInt32(RunRecordIni.EndFrame);
                    }
                }), videoIndex, image, frameCount);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs once loading has finished and requests the stitched preview with the current
        /// template. isRun tells stitchOper whether a run record is pending. lblEndTime is set
        /// directly, without BeginInvoke.
        /// </summary>
        private void stitchOper_VideoLoadedEvent()
        {
            bool isRun = RunRecordIni.IsRun == "0" ? false : true;
            lblEndTime.Text = GetVideoTimeLength(trackBarEnd.Value - maxSyncFrame);
            stitchOper.ShowStitchImage(TempPath, isEncrypt, isRun);
        }

        /// <summary>
        /// Receives one camera's start frame, writes it to that camera's box and updates the sync
        /// range. Index 0 resets minSyncFrame to its own value, so each series of reports starts
        /// fresh, while maxSyncFrame only grows until GoVideo zeroes it. Reports of 12, 30, 5, 18,
        /// 22 and 9 for cameras 1 to 6 end with max 30 and min 5.
        /// </summary>
        private void stitchOper_SetFrameEvent(int index, int frameCount)
        {
            this.BeginInvoke(new Action<int, int>((param0, param1) =>
            {
                if (index == 0)
                {
                    numericUpDownVideo1.Value = frameCount;
                }
                else if (index == 1)
                {
                    numericUpDownVideo2.Value = frameCount;
                }
                else if (index == 2)
                {
                    numericUpDownVideo3.Value = frameCount;
                }
                else if (index == 3)
                {
                    numericUpDownVideo4.Value = frameCount;
                }
                else if (index == 4)
                {
                    numericUpDownVideo5.Value = frameCount;
                }
                else if (index == 5)
                {
                    // Camera 6's report also starts the preview render at frame 0, using the sync
                    // range as it stands at that moment.
                    numericUpDownVideo6.Value = frameCount;
                    showVideo();
                }

                if (frameCount > maxSyncFrame)
                {
                    maxSyncFrame = frameCount;
                }

                if (index == 0)
                {
                    minSyncFrame = frameCount;
                }
                else if (frameCount < minSyncFrame)
                {
                    minSyncFrame = frameCount;
                }
            }), index, frameCount);
        }

        /// <summary>
        /// Rebinds the resolution list as widths with half-width heights: six widths for the normal
        /// modes, four for FastPanorama. The current selection is mapped onto the new list. Going
        /// from four entries to six adds 2, so 3000 at index 1 stays 3000 at index 3. Going from
        /// six to four subtracts 2 for indexes above 2 and uses 0 otherwise, so 6000 and 5000
        /// become 4000.
        /// </summary>
        private void BindCmdResolution(bool b = true)
        {
            int[] widths;
            int index = 0;
            if (b)
            {
                widths = new int[] { 6000, 5000, 4000, 3000, 2000, 1000 };
                if (cmbResolution.Items.Count > 4)
                {
                    index = cmbResolution.SelectedIndex;
                }
                else if (cmbResolution.Items.Count == 4)
                {
                    index = cmbResolution.SelectedIndex + 2;
                }
                else
                {
                    index = 2;
                }

            }
            else
            {
                widths = new int[] { 4000, 3000, 2000, 1000 };
                if (cmbResolution.Items.Count > 4)
                {
                    if (cmbResolution.SelectedIndex > 2)
                    {
                        index = cmbResolution.SelectedIndex - 2;
                    }
                    else
                    {
                        index = 0;
                    }
                }
                else
                {
                    index = cmbResolution.SelectedIndex;
                }
            }

            // F_ID holds the width as an int and is the ValueMember, so SelectedValue gives the
            // width that buttonStart_Click passes to CreatePanoramaVideo. F_Name is the display
            // text, for example 4000 X 2000.
            DataTable dt = new DataTable();
            var colId = new DataColumn("F_ID", typeof(int));
            var colName = new DataColumn("F_Name");
            dt.Columns.Add(colId);
            dt.Columns.Add(colName);

            foreach (int width in widths)
            {
                var row = dt.NewRow();
                row[0] = width;
                row[1] = string.Format("{0} X {1}", width, width / 2);

                dt.Rows.Add(row);
            }

            cmbResolution.DisplayMember = "F_Name";
            cmbResolution.ValueMember = "F_ID";
            // Assigning DataSource resets the selection, which is why index was computed from the
            // old list first.
            cmbResolution.DataSource = dt;
            cmbResolution.SelectedIndex = index;
        }

        /// <summary>
        /// Finishes an output: fills the bar, clears the run flag and segment templates, and
        /// unlocks the controls. Fill settings survive only when isApplyAllVideo is set. If
        /// shutdown is checked, the machine shuts down and the application exits without a message.
        /// Otherwise a success message shows, progress resets and system sleep is allowed again.
        /// </summary>
        private void stitchOper_CompleteEvent()
        {
            this.BeginInvoke(new Action(() =>
            {
                progressBarOut.Value = progressBarOut.Maximum;
                labelPro.Text = "100.00%";
                RunRecordIni.IsRun = "0";
                buttonStart.Text = "开始生成";
                setVideoOperate(true);
                ClearTemplates();

                if (!isApplyAllVideo)
                {
                    fillPath = "";
                    isFill = false;
                    fillProportion = 0m;
                }
                if (!isFill)
                {
                    string imagePath = Application.StartupPath + "\\Temp\\Project.jpg";
                    pictureBoxEffectChart.ImagePath = imagePath;
                }

                if (chbShutdown.Checked)
                {
                    //关机
                    CommonOperation.Shutdown();
                    Application.Exit();
                }
                else
                {
                    MessageBox.Show("全景视频生成成功！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    //恢复操作
                    progressBarOut.Value = 0;
                    labelPro.Text = "0.00%";

                    //恢复休眠
                    SystemSleep.EnableContinuous();
                }
            }));
        }

        /// <summary>
        /// Empties the shared TempInfo.tempList and deletes TempDirPath with its
        /// Project_&lt;frame&gt;.pts copies. A section change or a finished output therefore starts
        /// with no segment templates.
        /// </summary>
        private void ClearTemplates()
        {
            TempInfo.tempList.Clear();
            if (System.IO.Directory.Exists(TempDirPath))
                System.IO.Directory.Delete(TempDirPath, true);
        }

        /// <summary>
        /// Shows every loading indicator, then asks stitchOper to render the given frame with the
        /// current sync range. stitchOper_SingleVideoLoadedEvent hides each camera's label again.
        /// </summary>
        private void showVideo(int frame = 0)
        {
            setVideoState(true);
            stitchOper.ShowVideo(frame, minSyncFrame, maxSyncFrame);
        }

        private void setVideoState(bool b)
        {
            labelVideo1.Visible = b;
            labelVideo2.Visible = b;
            labelVideo3.Visible = b;
            labelVideo4.Visible = b;
            labelVideo5.Visible = b;
            labelVideo6.Visible = b;
            pictureBoxEffectChart.LoadingIco = b;
        }

        /// <summary>
        /// Reloads one camera at a new start frame after its adjust button is pressed.
        /// templateFrame equals frame while the preview is at or before the sync point. Past it,
        /// templateFrame is preview plus new start minus minSyncFrame: preview 600, frame 20 and
        /// min 5 give 615. The sync range can only widen here.
        /// </summary>
        private void RefreshVideo(Label lb, int videoIndex, int frame)
        {
            lb.Visible = true;
            int previewIndex = trackBarPreview.Value;

            int templateFrame = frame;
            if (previewIndex > maxSyncFrame)
            {
                templateFrame = previewIndex + frame - minSyncFrame;
            }

            stitchOper.SingleShowVideo(videoIndex, frame, templateFrame);

            pictureBoxEffectChart.LoadingIco = true;

            if (frame > maxSyncFrame)
            {
                maxSyncFrame = frame;
            }

            if (frame < minSyncFrame)
            {
                minSyncFrame = frame;
            }
        }

        /// <summary>
        /// Cameras are numbered from 1 in the window and from 0 in stitchOper, so button 1 passes
        /// index 0.
        /// </summary>
        private void buttonVideo1_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo1, 0, Convert.ToInt32(numericUpDownVideo1.Value));
        }

        private void buttonVideo2_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo2, 1, Convert.ToInt32(numericUpDownVideo2.Value));
        }

        private void buttonVideo3_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo3, 2, Convert.ToInt32(numericUpDownVideo3.Value));
        }

        private void buttonVideo4_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo4, 3, Convert.ToInt32(numericUpDownVideo4.Value));
        }

        private void buttonVideo5_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo5, 4, Convert.ToInt32(numericUpDownVideo5.Value));
        }

        private void buttonVideo6_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo6, 5, Convert.ToInt32(numericUpDownVideo6.Value));
        }

        /// <summary>
        /// Keeps the start at least 30 frames before the end and moves the preview up to the start
        /// if needed. It then redraws progressBar2 as the selected span over a 474-pixel track
        /// starting at x = 51. With Maximum 9000, start 1800 and end 9000, the bar is 7200 * 474 /
        /// 9000 = 379 pixels wide at x = 51 + 94 = 145.
        /// </summary>
        private void trackBarStart_ValueChanged(object sender, EventArgs e)
        {
            if (trackBarStart.Value >= maxSyncFrame)
            {
                if ((trackBarEnd.Value - trackBarStart.Value) < 30)
                {
                    // Assigning Value raises this handler again. On that pass the gap is satisfied
                    // and the handler goes on to redraw.
                    trackBarStart.Value = trackBarEnd.Value - 30;
                }
            }
            else
            {
                if ((trackBarEnd.Value - trackBarStart.Value) < 30)
                {
                    trackBarStart.Value = trackBarEnd.Value - 30;
                }
            }

            //进度条跳动
            if (trackBarPreview.Value < trackBarStart.Value)
            {
                trackBarPreview.Value = trackBarStart.Value;
            }


            progressBar2.Width = ((trackBarEnd.Value - trackBarStart.Value) * 474 / trackBarEnd.Maximum);
            progressBar2.Location = new Point(51 + trackBarStart.Value * 474 / trackBarEnd.Maximum, progressBar2.Location.Y);

            // Times count from maxSyncFrame, the frame by which all cameras have started. A start
            // before that point shows 00:00:00.
            lblStarTime.Text = GetVideoTimeLength(trackBarStart.Value - maxSyncFrame);
        }

        /// <summary>
        /// Keeps at least 30 frames of output. The gap is measured from the start when the start is
        /// at or past maxSyncFrame, otherwise from maxSyncFrame. With maxSyncFrame 40, start 0 and
        /// end 50, the end is pushed to 70. The preview is pulled back inside the range, and only
        /// the bar's width changes.
        /// </summary>
        private void trackBarEnd_ValueChanged(object sender, EventArgs e)
        {
            if (trackBarStart.Value >= maxSyncFrame)
            {
                if ((trackBarEnd.Value - trackBarStart.Value) < 30)
                {
                    trackBarEnd.Value = trackBarStart.Value + 30;
                }
            }
            else
            {
                if ((trackBarEnd.Value - maxSyncFrame) < 30)
                {
                    trackBarEnd.Value = maxSyncFrame + 30;
                }
            }

            //进度条跳动
            if (trackBarPreview.Value > trackBarEnd.Value)
            {
                trackBarPreview.Value = trackBarEnd.Value;
            }

            progressBar2.Width = ((trackBarEnd.Value - trackBarStart.Value) * 474 / trackBarEnd.Maximum);
            lblEndTime.Text = GetVideoTimeLength(trackBarEnd.Value - maxSyncFrame);
        }

        /// <summary>
        /// Clamping in the ValueChanged handlers drags the preview along with the start thumb. When
        /// that happened the two values are equal, and the preview is rendered again at the new
        /// position.
        /// </summary>
        private void trackBarStart_MouseUp(object sender, MouseEventArgs e)
        {
            if (trackBarStart.Value == trackBarPreview.Value)
            {
                showVideo(trackBarPreview.Value);
            }
        }

        /// <summary>
        /// Same rule as trackBarStart_MouseUp, applied to the end thumb.
        /// </summary>
        private void trackBarEnd_MouseUp(object sender, MouseEventArgs e)
        {
            if (trackBarEnd.Value == trackBarPreview.Value)
            {
                isPreviewMouseUp = true;
                showVideo(trackBarPreview.Value);
            }
        }

        #endregion

        #region 输出整个 视频
        /// <summary>
        /// Only fills the text box. buttonStart_Click later checks that the folder exists and
        /// passes the CommonOperation.HasChinese test.
        /// </summary>
        private void buttonOutPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "请选择输出目录";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textBoxOutPath.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Validates the settings and decides from the button caption whether this is a new output
        /// or a resume. It then fixes the template list, computes the frame total and calls
        /// CreatePanoramaVideo. Controls are locked with stop enabled first, and every early return
        /// after that point unlocks them again.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                bool isContinue = true;
                if (!System.IO.Directory.Exists(textBoxOutPath.Text))
                {
                    MessageBox.Show("全景输出位置不存在!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Paths for which CommonOperation.HasChinese returns true are refused before
                // anything is locked.
                if (CommonOperation.HasChinese(textBoxOutPath.Text))
                {
                    MessageBox.Show("全景输出位置不允许包含中文路径!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                setVideoOperate(false, true);
                // Only the idle caption means a new output. The resume caption set by setLoad
                // skips these checks and SetRunRecord.
                if (buttonStart.Text == "开始生成")
                {
                    // A new output must not find an existing PanoramaVideo folder, because setLoad
                    // treats its Backup subfolder as a resumable run.
                    if (System.IO.Directory.Exists(textBoxOutPath.Text + "\\PanoramaVideo"))
                    {
                        MessageBox.Show("全景输出位置下已存在PanoramaVideo文件夹，请重新选择输出目录或删除PanoramaVideo文件夹!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true);
                        return;
                    }
                    int rate = 0;
                    // The rate must parse and be at most 24000. Text that is not a number leaves
                    // rate at 0 and gets the missing-rate message; 30000 gets the maximum-rate
                    // message.
                    if (!int.TryParse(cmbBitRate.Text, out rate) || rate > 24000)
                    {
                        MessageBox.Show(rate > 24000 ? "码率最大不能超过24000" : "请输入码率", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true);
                        return;
                    }
                    isContinue = false;
                }

                // A single template is used for the whole output when a camera template is
                // selected or no segment templates exist. If segments would be discarded, the user
                // must answer Yes. The list is then replaced by one frame-1 entry that points at
                // LocalTempPath, the last rendered template. With the segment entry selected and
                // segments present, some segment must start at or before the start frame, where
                // start 0 counts as 1.
                if (comboboxTemplate.SelectedValue.ToString() != "" || TempInfo.tempList.Count == 0)
                {
                    if (TempInfo.tempList.Count > 0)
                    {
                        var res = MessageBox.Show("您已设置了分段模板，但未选择使用分段模板拼接，确认使用当前模板开始拼接？", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (res == DialogResult.No)
                        {
                            setVideoOperate(true);
                            return;
                        }
                    }

                    TempInfo.tempList.Clear();
                    var entity = new TempInfoEntity();
                    entity.TempPath = LocalTempPath;
                    entity.LocalTempPath = LocalTempPath;
                    entity.Frame = 1;
                    entity.TimePoint = "00:00:00";

                    TempInfo.tempList.Add(entity);
                }
                else
                {
                    int startFrame = trackBarStart.Value == 0 ? 1 : trackBarStart.Value;
                    if (TempInfo.tempList.Where(l => l.Frame <= startFrame).Count() == 0)
                    {
                        MessageBox.Show("请设置起始帧使用的模版", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true);
                        return;
                    }
                }

                // Only a new output writes the run record. A resume keeps the record it was
                // restored from.
                if (!isContinue)
                {
                    SetRunRecord();
                }

                // Frames to write run from the sync point to the end. When the start is past the
                // sync point, they are the selected span minus the sync spread. With max 30 and
                // min 10: start 0 and end 9000 gives 8970; start 300 and end 9000 gives 8680.
                int frameCount = trackBarEnd.Value - maxSyncFrame;
                if (trackBarStart.Value > maxSyncFrame)
                {
                    frameCount = trackBarEnd.Value - trackBarStart.Value - (maxSyncFrame - minSyncFrame);
                }

                // The bar gets 10 percent headroom over the frame count, so 8970 becomes 8970 +
                // 897 = 9867. FastPanorama replaces this below with stitchOper.GetProMaxValue.
                progressBarOut.Maximum = frameCount + Convert.ToInt32(frameCount * 0.1);
                buttonStart.Text = "生成中...";

                //使用休眠
                SystemSleep.DisableContinuous();


                // The mode is read again from comboBoxModel through SetStitchType, so stitchOper
                // gets the type shown at the moment output starts.
                var stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGui : StitchType.Self;
                SetStitchType(out stitchType);
                stitchOper.SetStitchType(stitchType);

                if (stitchType == StitchType.FastPanorama)
                {
                    progressBarOut.Maximum = stitchOper.GetProMaxValue(trackBarEnd.Maximum, frameCount, isFill);
                }

                bool isCopy = false;
                // The width comes from the F_ID column, the code type is the cmbCode index cast to
                // CodeType, and the rate is parsed from cmbBitRate.Text even when that box is
                // hidden. Progress and completion then arrive through the stitchOper events.
                stitchOper.CreatePanoramaVideo(
                    textBoxOutPath.Text,
                    Convert.ToInt32(cmbResolution.SelectedValue),
                    stitchType, (CodeType)cmbCode.SelectedIndex,
                    Convert.ToInt32(cmbBitRate.Text),
                    TempInfo.tempList,
                    trackBarStart.Value,
                    trackBarEnd.Value,
                    maxSyncFrame, minSyncFrame, frameCount,
                    isFill, fillPath, fillProportion, isContinue, isCopy);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes, as strings, every value that setLoad's resume branch reads back: sources, output
        /// folder, section, range, resolution, template index, start frames, sync range, mode, code
        /// type, rate and fill settings. photoArrayPaths must hold six entries. Template files are
        /// not recorded; they stay in TempDirPath for LoadTemplates.
        /// </summary>
        private void SetRunRecord()
        {
            RunRecordIni.IsRun = "1";

            RunRecordIni.VideoPath1 = photoArrayPaths[0];
            RunRecordIni.VideoPath2 = photoArrayPaths[1];
            RunRecordIni.VideoPath3 = photoArrayPaths[2];
            RunRecordIni.VideoPath4 = photoArrayPaths[3];
            RunRecordIni.VideoPath5 = photoArrayPaths[4];
            RunRecordIni.VideoPath6 = photoArrayPaths[5];

            RunRecordIni.InfoPath = infoPath;
            RunRecordIni.OutPath = textBoxOutPath.Text;
            RunRecordIni.Rate = cmbBitRate.Text;
            RunRecordIni.Section = videoIndex.ToString();
            RunRecordIni.StartFrame = trackBarStart.Value.ToString();
            RunRecordIni.EndFrame = trackBarEnd.Value.ToString();
            RunRecordIni.Resolution = cmbResolution.SelectedValue.ToString();
            RunRecordIni.CmbTemplate = comboboxTemplate.SelectedIndex.ToString();
            RunRecordIni.VideoStartFrame1 = numericUpDownVideo1.Value.ToString();
            RunRecordIni.VideoStartFrame2 = numericUpDownVideo2.Value.ToString();
            RunRecordIni.VideoStartFrame3 = numericUpDownVideo3.Value.ToString();
            RunRecordIni.VideoStartFrame4 = numericUpDownVideo4.Value.ToString();
            RunRecordIni.VideoStartFrame5 = numericUpDownVideo5.Value.ToString();
            RunRecordIni.VideoStartFrame6 = numericUpDownVideo6.Value.ToString();
            RunRecordIni.MaxSyncFrame = maxSyncFrame.ToString();
            RunRecordIni.MinSyncFrame = minSyncFrame.ToString();
            RunRecordIni.CmbModel = comboBoxModel.Text;
            RunRecordIni.RateType = cmbCode.SelectedIndex.ToString();
            RunRecordIni.IsFill = isFill ? "1" : "0";
            RunRecordIni.FillPath = fillPath;
            RunRecordIni.FillProportion = fillProportion.ToString();
            RunRecordIni.IsApplyAllVideo = isApplyAllVideo ? "1" : "0";
            RunRecordIni.IsAutoDetection = IsAutoDetection ? "1" : "0";
        }

        /// <summary>
        /// b enables or disables the section, camera, sync and settings areas, along with start,
        /// auto detection, mode and fill. The manual source button follows b only while auto
        /// detection is off. c alone controls the stop button, and only buttonStart_Click passes
        /// true for it.
        /// </summary>
        private void setVideoOperate(bool b, bool c = false)
        {
            groupBoxVideo.Enabled = b;
            groupBoxVideo1.Enabled = b;
            groupBoxVideo2.Enabled = b;
            groupBoxVideo3.Enabled = b;
            groupBoxVideo4.Enabled = b;
            groupBoxVideo5.Enabled = b;
            groupBoxVideo6.Enabled = b;

            groupBoxSyn.Enabled = b;
            groupBoxSet.Enabled = b;
            groupBox12.Enabled = b;

            buttonStart.Enabled = b;
            checkBoxVideo.Enabled = b;
            comboBoxModel.Enabled = b;
            btnFill.Enabled = b;
            if (b)
                buttonVideo.Enabled = !checkBoxVideo.Checked;
            else
                buttonVideo.Enabled = false;

            buttonStop.Enabled = c;
        }

        /// <summary>
        /// Stop button handler. A list made of one entry at frame 1, the form buttonStart_Click
        /// builds for a single-template output, is discarded; longer segment lists are kept. Output
        /// is then stopped, and external processes are handled again without deleting cached
        /// previews.
        /// </summary>
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            if (TempInfo.tempList.Count == 1 && TempInfo.tempList.Where(l => l.Frame == 1).Count() == 1)
            {
                TempInfo.tempList.Clear();
            }

            stitchOper.StopPanoramaVideo();
            DealProcess();
        }
        #endregion

        #region 暂时隐藏的部分

        /// <summary>
        /// Allows system sleep again in case an output was running, ends external processes through
        /// CommonOperation.DealAllProcess, and exits the application.
        /// </summary>
        private void FormVideoMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            //恢复休眠
            SystemSleep.EnableContinuous();

            CommonOperation.DealAllProcess();
            Application.Exit();
        }

        //计时器
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Every 2000 ms while checkBoxVideo is checked, either searches for the seven sources
            // or, once all are found, watches for the info drive to disappear. Errors are logged,
            // and the next tick tries again.
            if (checkBoxVideo.Checked)
            {
                try
                {
                    if (isTimeer)
                    {
                        // Searching continues while any camera slot is empty. A camera drive met
                        // in the same tick before the info drive cannot match yet, because
                        // sdHashTable is still empty; it is matched on the next tick.
                        if (videoPath1 == "" || videoPath2 == "" || videoPath3 == "" || videoPath4 == "" || videoPath5 == "" || videoPath6 == "")
                        {

                            #region 新的盘符查找
                            DriveInfo[] allDrives = DriveInfo.GetDrives();
                            if (allDrives != null && allDrives.Length > 0)
                            {
                                foreach (DriveInfo d in allDrives)
                                {
                                    // Only drives of type Removable or CDRom are considered.
                                    if (d.DriveType.ToString() == "Removable" || d.DriveType.ToString() == "CDRom")
                                    {

                                        string strPath = d.Name;
                                        // The else-if chain assigns a drive to at most one slot,
                                        // and the scan never overwrites a slot that is already
                                        // filled.
                                        if (sdHashTable["sd1"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd1"].ToString())
                                        {
                                            if (videoPath1 == "")
                                            {
                                                videoPath1 = strPath;
                                            }
                                        }
                                        else if (sdHashTable["sd2"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd2"].ToString())
                                        {
                                            if (videoPath2 == "")
                                            {
                                                videoPath2 = strPath;
                                            }
                                        }
                                        else if (sdHashTable["sd3"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd3"].ToString())
                                        {
                                            if (videoPath3 == "")
                                            {
                                                videoPath3 = strPath;
                                            }
                                        }
                                        else if (sdHashTable["sd4"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd4"].ToString())
                                        {
                                            if (videoPath4 == "")
                                            {
                                                videoPath4 = strPath;
                                            }

                                        }
                                        else if (sdHashTable["sd5"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd5"].ToString())
                                        {
                                            if (videoPath5 == "")
                                            {
                                                videoPath5 = strPath;
                                            }
                                        }
                                        else if (sdHashTable["sd6"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd6"].ToString())
                                        {
                                            if (videoPath6 == "")
                                            {
                                                videoPath6 = strPath;
                                            }
                                        }
                                        else
                                        {
                                            if (System.IO.File.Exists(strPath + "\\CameraVersion.txt"))
                                            {
                                                if (infoPath == "")
                                                {
                                                    infoPath = strPath + "\\";
                                                    string verPath = strPath + "\\CameraVersion.txt";
                                                    IList<string> verArray = CommonOperation.GetInfoText(verPath);
                                                    sn = verArray[0];
                                                    sdHashTable = new Hashtable();
                                                    sdHashTable.Add("sd1", verArray[1]);
                                                    sdHashTable.Add("sd2", verArray[2]);
                                                    sdHashTable.Add("sd3", verArray[3]);
                                                    sdHashTable.Add("sd4", verArray[4]);
                                                    sdHashTable.Add("sd5", verArray[5]);
                                                    sdHashTable.Add("sd6", verArray[6]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            // For these models, slots still empty after the drive scan are filled
                            // from WpdCommon.CheckPhoto, using the slot's value.
                            if (sn.IndexOf("TE-SE-3") > -1 || sn.IndexOf("TEPCSE3") > -1)
                            {
                                if (sdHashTable["sd1"] != null && videoPath1 == "")
                                {
                                    videoPath1 = WpdCommon.CheckPhoto(sdHashTable["sd1"].ToString());
                                }
                                if (sdHashTable["sd2"] != null && videoPath2 == "")
                                {
                                    videoPath2 = WpdCommon.CheckPhoto(sdHashTable["sd2"].ToString());
                                }
                                if (sdHashTable["sd3"] != null && videoPath3 == "")
                                {
                                    videoPath3 = WpdCommon.CheckPhoto(sdHashTable["sd3"].ToString());
                                }
                                if (sdHashTable["sd4"] != null && videoPath4 == "")
                                {
                                    videoPath4 = WpdCommon.CheckPhoto(sdHashTable["sd4"].ToString());
                                }
                                if (sdHashTable["sd5"] != null && videoPath5 == "")
                                {
                                    videoPath5 = WpdCommon.CheckPhoto(sdHashTable["sd5"].ToString());
                                }
                                if (sdHashTable["sd6"] != null && videoPath6 == "")
                                {
                                    videoPath6 = WpdCommon.CheckPhoto(sdHashTable["sd6"].ToString());
                                }
                            }
                        }
                        else
                        {
                            // All sources found, so searching stops. The WpdCommon models use
                            // videoPath1, converted to an int, as the section count and load
                            // section 0 once the template list is bound. Other models store the
                            // six roots, bind templates, count sections, load section 0 and show
                            // the delete button.
                            isTimeer = false;
                            IsAutoDetection = true;

                            if (sn.IndexOf("TE-SE-3") > -1 || sn.IndexOf("TEPCSE3") > -1)
                            {
                                SetVideoCount(Convert.ToInt32(videoPath1));
                                if (setTemplate(true, 0))
                                {
                                    GoVideo(0);
                                }
                            }
                            else
                            {
                                photoArrayPaths = new List<string>();
                                photoArrayPaths.Add(videoPath1);
                                photoArrayPaths.Add(videoPath2);
                                photoArrayPaths.Add(videoPath3);
                                photoArrayPaths.Add(videoPath4);
                                photoArrayPaths.Add(videoPath5);
                                photoArrayPaths.Add(videoPath6);

                                if (setTemplate(true, 0))
                                {
                                    if (SetVideoCount())
                                    {
                                        isDateNull = false;
                                        GoVideo(0);
                                    }
                                    else
                                    {
                                        isDateNull = true;
                                    }
                                    buttonDelete.Visible = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Once searching has stopped, a vanished info folder resets everything and
                        // starts the search again.
                        if (!Directory.Exists(infoPath))
                        {
                            InitializationVideo();
                            isTimeer = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// True when 1.mp4 to 6.mp4, one per camera, all exist in the Temp folder. GoVideo polls
        /// this while the cache copy runs.
        /// </summary>
        private bool CheckVideo()
        {
            for (int i = 1; i < 7; i++)
            {
                string path = Application.StartupPath + "\\\\temp\\\\" + i.ToString() + ".mp4";
                if (!File.Exists(path))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the six cached files before a new copy. File.Delete does not throw for a missing
        /// file, so the first run also passes.
        /// </summary>
        private void DeleteVideo()
        {
            for (int i = 1; i < 7; i++)
            {
                string path = Application.StartupPath + "\\\\temp\\\\" + i.ToString() + ".mp4";
                File.Delete(path);
            }
        }

        /// <summary>
        /// Loads the given section from all six cameras. It resets the sync range, range bars and
        /// preview marker, selects the template when isSync is set, locks controls, resolves the
        /// six files and starts InitVideo. Results arrive through
        /// stitchOper_SingleVideoLoadedEvent, stitchOper_SetFrameEvent and
        /// stitchOper_VideoLoadedEvent. stitchOper_ShowStitchImgEvent unlocks the controls.
        /// </summary>
        private void GoVideo(int index, bool isSync = true)
        {
            try
            {
                videoIndex = index;
                maxSyncFrame = 0;
                minSyncFrame = 0;
                trackBarStart.Minimum = 0;
                trackBarStart.Value = 0;
                // 1000 is the marker that stitchOper_SingleVideoLoadedEvent tests to detect the
                // first camera report for this section.
                trackBarEnd.Maximum = 1000;
                trackBarPreview.Value = 0;
                // 51 is the left x of the track that progressBar2 and the preview marker share.
                lblPreview.Location = new Point(51, lblPreview.Location.Y);
                progressBar2.Width = 474;   
                progressBar2.Location = new Point(51, progressBar2.Location.Y);
                labelVideo1.Visible = true;
                labelVideo2.Visible = true;
                labelVideo3.Visible = true;
                labelVideo4.Visible = true;
                labelVideo5.Visible = true;
                labelVideo6.Visible = true;
                isEncrypt = true;

                if (isSync)
                {
                    // The segment entry has no file, so a sync load switches to the first camera
                    // template.
                    if (comboboxTemplate.SelectedValue.ToString() == "")
                    {
                        comboboxTemplate.SelectedIndex = 0;
                    }
                    TempPath = infoPath + "\\VideoTemplate\\" + comboboxTemplate.SelectedValue;
                }

                setVideoOperate(false);

                // Unlike timer1_Tick, TEPCSE3 takes the cache route here only while auto detection
                // is checked.
                if (sn.IndexOf("TE-SE-3") > -1 || (sn.IndexOf("TEPCSE3") > -1 && checkBoxVideo.Checked))
                {

                    DeleteVideo();

                    //cache mp4 file
                    WpdCommon.CopyCache(index, sdHashTable);

                    //复制20秒没有进展时（相机上没有该段视频）不再等待
                    long copied = 0;
                    // Blocks the UI thread, sleeping one second between checks. idle resets to 0
                    // whenever the total size of the Temp folder changes, so only consecutive
                    // unchanged checks count. After giving up, buttonVideo is enabled while the
                    // other controls stay locked.
                    int idle = 0;
                    while (true)
                    {
                        bool isDown = CheckVideo();
                        if (isDown)
                        {
                            break;
                        }
                        else
                        {
                            long length = Directory.GetFiles(Application.StartupPath + "\\temp", "*", SearchOption.AllDirectories).Sum(f => CommonOperation.GetFileLength(f));
                            idle = length == copied ? idle + 1 : 0;
                            copied = length;
                            if (idle == 20)
                            {
                                MessageBox.Show("未能找视频文件,请检查相机型号是否正确", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                buttonVideo.Enabled = true;
                                return;
                            }
                            Thread.Sleep(1000);
                        }
                    }

                    // The six sources now point at the cached copies. Each camera's list comes
                    // from CommonOperation.GetWpdVideo on its copy.
                    videoPath1 = Application.StartupPath + "\\\\temp\\\\1.mp4";
                    videoPath2 = Application.StartupPath + "\\\\temp\\\\2.mp4";
                    videoPath3 = Application.StartupPath + "\\\\temp\\\\3.mp4";
                    videoPath4 = Application.StartupPath + "\\\\temp\\\\4.mp4";
                    videoPath5 = Application.StartupPath + "\\\\temp\\\\5.mp4";
                    videoPath6 = Application.StartupPath + "\\\\temp\\\\6.mp4";
                    drive1_List = CommonOperation.GetWpdVideo(videoPath1, index);
                    drive2_List = CommonOperation.GetWpdVideo(videoPath2, index);
                    drive3_List = CommonOperation.GetWpdVideo(videoPath3, index);
                    drive4_List = CommonOperation.GetWpdVideo(videoPath4, index);
                    drive5_List = CommonOperation.GetWpdVideo(videoPath5, index);
                    drive6_List = CommonOperation.GetWpdVideo(videoPath6, index);
                }
                else
                {
                    // Other models look up the section's file on each camera source, using the
                    // lists built by SetVideoCount and its errorAr.
                    videoPath1 = CommonOperation.GetVideoPath(photoArrayPaths[0], index, sn, drive1_List, errorAr, 1);
                    videoPath2 = CommonOperation.GetVideoPath(photoArrayPaths[1], index, sn, drive2_List, errorAr, 2);
                    videoPath3 = CommonOperation.GetVideoPath(photoArrayPaths[2], index, sn, drive3_List, errorAr, 3);
                    videoPath4 = CommonOperation.GetVideoPath(photoArrayPaths[3], index, sn, drive4_List, errorAr, 4);
                    videoPath5 = CommonOperation.GetVideoPath(photoArrayPaths[4], index, sn, drive5_List, errorAr, 5);
                    videoPath6 = CommonOperation.GetVideoPath(photoArrayPaths[5], index, sn, drive6_List, errorAr, 6);
                }

                // An empty camera 1 list ends the load with manual selection enabled.
                if (drive1_List.Count == 0)
                {
                    MessageBox.Show("未能找视频文件,请检查相机型号是否正确", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    buttonVideo.Enabled = true;
                    return;
                }

                // All six lists are indexed with the same section number, so index must be below
                // every list's count. SetVideoCount sets the total to the smallest count, and
                // CheckIndex keeps navigation inside it.
                stitchOper.ClearVideo();
                stitchOper.AddVideo(drive1_List[index], "1.~!@#$.jpg", 0);
                stitchOper.AddVideo(drive2_List[index], "2.~!@#$.jpg", 1);
                stitchOper.AddVideo(drive3_List[index], "3.~!@#$.jpg", 2);
                stitchOper.AddVideo(drive4_List[index], "4.~!@#$.jpg", 3);
                stitchOper.AddVideo(drive5_List[index], "5.~!@#$.jpg", 4);
                stitchOper.AddVideo(drive6_List[index], "6.~!@#$.jpg", 5);
                // isSync is passed on. The setLoad resume path passes false and pushes its saved
                // start frames afterwards.
                stitchOper.InitVideo(isSync);


                labelPro.Text = "0.00%";
                progressBarOut.Value = 0;

                // The old preview is released; the new one arrives with
                // stitchOper_ShowStitchImgEvent.
                pictureBoxEffectChart.ImageDispose();
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //校验所有分段
        private bool SetVideoCount()
        {
            // Counts the sections usable on all cameras and sets labelAllCount, and textBoxIndex
            // to 1 when any exist. WpdCommon models take the count from
            // CommonOperation.GetVideoCount on the first source. Other models need info.txt: they
            // read errorAr from it, build the six lists and take the smallest count. Returns false
            // when there are no sections or on any exception.
            try
            {
                int allCount = 0;
                if (sn.IndexOf("TE-SE-3") > -1 || (sn.IndexOf("TEPCSE3") > -1 && checkBoxVideo.Checked))
                {
                    allCount = CommonOperation.GetVideoCount(photoArrayPaths[0]);
                    labelAllCount.Text = allCount.ToString();
                    if (allCount > 0)
                    {
                        textBoxIndex.Text = "1";
                        return true;
                    }
                }
                else
                {
                    if (!File.Exists(infoPath + "\\info.txt"))
                        return false;

                    IList<string> videoInfoArray = CommonOperation.GetVideoInfoText(infoPath + "\\info.txt", ref errorAr);

                    // For models accepted by CommonOperation.IsCameraModel, the lists are built
                    // from info.txt's lines and then trimmed by ClearErrorVideo. Other models
                    // build them from errorAr directly.
                    if (CommonOperation.IsCameraModel(sn))
                    {
                        drive1_List = CommonOperation.GetVideoSubsection(photoArrayPaths[0], videoInfoArray);
                        drive2_List = CommonOperation.GetVideoSubsection(photoArrayPaths[1], videoInfoArray);
                        drive3_List = CommonOperation.GetVideoSubsection(photoArrayPaths[2], videoInfoArray);
                        drive4_List = CommonOperation.GetVideoSubsection(photoArrayPaths[3], videoInfoArray);
                        drive5_List = CommonOperation.GetVideoSubsection(photoArrayPaths[4], videoInfoArray);
                        drive6_List = CommonOperation.GetVideoSubsection(photoArrayPaths[5], videoInfoArray);
                        ClearErrorVideo(errorAr);
                    }
                    else
                    {
                        drive1_List = CommonOperation.GetVideoSubsection(photoArrayPaths[0], errorAr);
                        drive2_List = CommonOperation.GetVideoSubsection(photoArrayPaths[1], errorAr);
                        drive3_List = CommonOperation.GetVideoSubsection(photoArrayPaths[2], errorAr);
                        drive4_List = CommonOperation.GetVideoSubsection(photoArrayPaths[3], errorAr);
                        drive5_List = CommonOperation.GetVideoSubsection(photoArrayPaths[4], errorAr);
                        drive6_List = CommonOperation.GetVideoSubsection(photoArrayPaths[5], errorAr);
                    }

                    // A mismatch only produces a warning; the count below is still used.
                    if (!InfoVideoComparison())
                    {
                        MessageBox.Show("Info文件记录与实际视频数量不匹配", "警告信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // The total is the minimum over the six lists: counts 12, 12, 11, 12, 12, 12
                    // give 11. Every index below the total then exists in every camera's list.
                    allCount = drive1_List.Count;
                    if (drive2_List.Count < allCount)
                    {
                        allCount = drive2_List.Count;
                    }
                    if (drive3_List.Count < allCount)
                    {
                        allCount = drive3_List.Count;
                    }
                    if (drive4_List.Count < allCount)
                    {
                        allCount = drive4_List.Count;
                    }
                    if (drive5_List.Count < allCount)
                    {
                        allCount = drive5_List.Count;
                    }
                    if (drive6_List.Count < allCount)
                    {
                        allCount = drive6_List.Count;
                    }

                    labelAllCount.Text = allCount.ToString();
                    // For non-WpdCommon models these template tools are enabled even when no
                    // section is found.
                    btnTempAdjust.Enabled = true;
                    buttonUseTemp.Enabled = true;
                    if (allCount > 0)
                    {
                        textBoxIndex.Text = "1";
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("未能找到可拼合的视频", "警告信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// Rereads info.txt and compares its line count with camera 1's section count only. More
        /// lines than sections is a mismatch; fewer lines is accepted.
        /// </summary>
        private bool InfoVideoComparison()
        {

            IList<string> videoInfoArray = CommonOperation.GetVideoInfoText(infoPath + "\\info.txt");

            if (videoInfoArray.Count > drive1_List.Count)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reconciles each errorAr section across cameras. keepCount starts as camera 1's file
        /// count and count as the largest count among cameras. A largest count of 1 schedules the
        /// section for removal by flags. If it is above 1 and every other camera matches camera 1,
        /// the last file is dropped; otherwise keepCount falls to the smallest count. Counts
        /// 3,3,3,3,3,3 keep 2; counts 4,3,4,4,2,4 keep 2.
        /// </summary>
        private void ClearErrorVideo(ArrayList errorAr)
        {
            Dictionary<int, string[]> errors = new Dictionary<int, string[]>();
            foreach (string error in errorAr)
            {
                string[] errorstrs = error.Split(',');
                // The first field is one-based. The bounds checks skip cameras whose list ends
                // before this section.
                int errorIndex = int.Parse(errorstrs[0]) - 1;
                int count = 0;

                if (errorIndex < drive1_List.Count)
                {
                    count = drive1_List[errorIndex].list.Count;
                }
                int keepCount = count;
                if (errorIndex < drive2_List.Count && drive2_List[errorIndex].list.Count > count)
                {
                    count = drive2_List[errorIndex].list.Count;
                }
                if (errorIndex < drive3_List.Count && drive3_List[errorIndex].list.Count > count)
                {
                    count = drive3_List[errorIndex].list.Count;
                }
                if (errorIndex < drive4_List.Count && drive4_List[errorIndex].list.Count > count)
                {
                    count = drive4_List[errorIndex].list.Count;
                }
                if (errorIndex < drive5_List.Count && drive5_List[errorIndex].list.Count > count)
                {
                    count = drive5_List[errorIndex].list.Count;
                }
                if (errorIndex < drive6_List.Count && drive6_List[errorIndex].list.Count > count)
                {
                    count = drive6_List[errorIndex].list.Count;
                }

                if (count == 1)
                {
                    errors.Add(errorIndex, errorstrs);
                }
                else if (count > 1)
                {
                    if ((errorIndex >= drive2_List.Count || keepCount == drive2_List[errorIndex].list.Count) && (errorIndex >= drive3_List.Count || keepCount == drive3_List[errorIndex].list.Count) && (errorIndex >= drive4_List.Count || keepCount == drive4_List[errorIndex].list.Count) && (errorIndex >= drive5_List.Count || keepCount == drive5_List[errorIndex].list.Count) && (errorIndex >= drive6_List.Count || keepCount == drive6_List[errorIndex].list.Count))
                    {
                        keepCount--;
                    }
                    else
                    {
                        if (errorIndex < drive2_List.Count && drive2_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive2_List[errorIndex].list.Count;
                        }
                        if (errorIndex < drive3_List.Count && drive3_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive3_List[errorIndex].list.Count;
                        }
                        if (errorIndex < drive4_List.Count && drive4_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive4_List[errorIndex].list.Count;
                        }
                        if (errorIndex < drive5_List.Count && drive5_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive5_List[errorIndex].list.Count;
                        }
                        if (errorIndex < drive6_List.Count && drive6_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive6_List[errorIndex].list.Count;
                        }
                    }

                    RemoveSectionVideo(drive1_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive2_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive3_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive4_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive5_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive6_List.ElementAtOrDefault(errorIndex), keepCount);
                }
            }
            // Removals run from the highest section index down, so removing one section does not
            // shift the indexes still waiting to be removed.
            foreach (KeyValuePair<int, string[]> kv in errors.OrderByDescending(e => e.Key))
            {
                RemoveVideo(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// Fields 2 to 7 belong to cameras 1 to 6, and a field equal to 0 removes the section from
        /// that camera's list. For example, an entry for section 4 whose fields 2 to 7 are 1, 0, 1,
        /// 1, 1, 1 removes index 3 from camera 2's list only.
        /// </summary>
        private void RemoveVideo(int errorIndex, string[] errorstrs)
        {
            for (int index = 2; index < errorstrs.Length; index++)
            {
                if (errorstrs[index] == "0")
                {
                    if (index == 2)
                    {
                        drive1_List.RemoveAt(errorIndex);
                    }
                    else if (index == 3)
                    {
                        drive2_List.RemoveAt(errorIndex);
                    }
                    else if (index == 4)
                    {
                        drive3_List.RemoveAt(errorIndex);
                    }
                    else if (index == 5)
                    {
                        drive4_List.RemoveAt(errorIndex);
                    }
                    else if (index == 6)
                    {
                        drive5_List.RemoveAt(errorIndex);
                    }
                    else if (index == 7)
                    {
                        drive6_List.RemoveAt(errorIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Trims a section's file list to keepCount by removing the element at index keepCount
        /// until the extra files are gone; 5 files with keepCount 3 lose the files at 3 and 4. A
        /// null entry, which ElementAtOrDefault returns past a list's end, is left alone, as is a
        /// list already at or below keepCount.
        /// </summary>
        private void RemoveSectionVideo(VideoEntity videoEntity, int keepCount)
        {
            int removeCount = videoEntity == null ? 0 : videoEntity.list.Count - keepCount;
            if (removeCount > 0)
            {
                for (int i = 0; i < removeCount; i++)
                {
                    videoEntity.list.RemoveAt(keepCount);
                }
            }
        }
        /// <summary>
        /// Overload for a count obtained elsewhere. It only sets the total label and, when the
        /// count is positive, the index box; no lists are built.
        /// </summary>
        private void SetVideoCount(int allCount)
        {
            labelAllCount.Text = allCount.ToString();
            if (allCount > 0)
            {
                textBoxIndex.Text = "1";
            }
        }

        /// <summary>
        /// After CheckIndex accepts the one-based box value, segment templates are cleared and
        /// section value - 1 is loaded.
        /// </summary>
        private void buttonGo_Click(object sender, EventArgs e)
        {
            if (CheckIndex())
            {
                ClearTemplates();
                int index = Convert.ToInt32(textBoxIndex.Text);
                GoVideo(index - 1);
            }
        }

        /// <summary>
        /// The box holds the current one-based section, so the previous section's zero-based index
        /// is value - 2. At 5 the box becomes 4 and GoVideo gets 3.
        /// </summary>
        private void buttonLast_Click(object sender, EventArgs e)
        {
            if (CheckIndex())
            {
                int index = Convert.ToInt32(textBoxIndex.Text);
                if (index == 1)
                {
                    MessageBox.Show("已经是第一段视频了！");
                }
                else
                {
                    ClearTemplates();
                    textBoxIndex.Text = (index - 1).ToString();
                    GoVideo(index - 2);
                }
            }
        }

        /// <summary>
        /// The next section's zero-based index equals the current one-based value. At 5 the box
        /// becomes 6 and GoVideo gets 5.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (CheckIndex())
            {
                int index = Convert.ToInt32(textBoxIndex.Text);
                int allCount = Convert.ToInt32(labelAllCount.Text);
                if (index == allCount)
                {
                    MessageBox.Show("已经是最后一段视频了！");
                }
                else
                {
                    ClearTemplates();
                    textBoxIndex.Text = (index + 1).ToString();
                    GoVideo(index);
                }
            }
        }

        /// <summary>
        /// Accepts only a number in 1 to labelAllCount and rewrites the box in normalized form, so
        /// 007 becomes 7. With a total of 0, every value is rejected.
        /// </summary>
        private bool CheckIndex()
        {
            if (CommonOperation.IsNumber(textBoxIndex.Text))
            {
                int index = Convert.ToInt32(textBoxIndex.Text);

                textBoxIndex.Text = Convert.ToInt32(textBoxIndex.Text).ToString();

                int allCount = Convert.ToInt32(labelAllCount.Text);
                if (index < 1 || index > allCount)
                {
                    MessageBox.Show("请输入正确的范围！");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                MessageBox.Show("请输入数字！");
                return false;
            }
        }

        /// <summary>
        /// Jumps to section 1 without calling CheckIndex.
        /// </summary>
        private void buttonFirst_Click(object sender, EventArgs e)
        {
            textBoxIndex.Text = "1";
            ClearTemplates();
            GoVideo(0);
        }

        /// <summary>
        /// Jumps to the last section, index total - 1, without calling CheckIndex.
        /// </summary>
        private void buttonEnd_Click_1(object sender, EventArgs e)
        {
            ClearTemplates();
            int allCount = Convert.ToInt32(labelAllCount.Text);
            textBoxIndex.Text = allCount.ToString();
            GoVideo(allCount - 1);
        }

        /// <summary>
        /// Manual source selection. When ClientMainForm closes with isSave, infoPath, sn and
        /// photoArrayPaths come from the dialog, the template list is bound and section 0 loads.
        /// Here IsAutoDetection turns false only when the template list could be bound.
        /// FastPanorama mode then gets the same restricted setup as in
        /// comboBoxModel_SelectedIndexChanged.
        /// </summary>
        private void buttonVideo_Click(object sender, EventArgs e)
        {
            ClientMainForm form = new ClientMainForm();
            form.ShowDialog();

            if (form.isSave)
            {
                infoPath = form.infoPath;

                string verPath = infoPath + "\\CameraVersion.txt";
                IList<string> verArray = CommonOperation.GetInfoText(verPath);
                sn = verArray[0];

                photoArrayPaths = form.photoArrayPaths;
                if (setTemplate(true, 0))
                {
                    IsAutoDetection = false;
                    if (SetVideoCount())
                    {
                        isDateNull = false;
                        GoVideo(0);
                    }
                    else
                    {
                        isDateNull = true;
                    }
                }

                if (comboBoxModel.Text == "高速拼接")
                {
                    setTemplate(false, comboboxTemplate.SelectedIndex);
                    btnTempAdjust.Enabled = false;
                    buttonUseTemp.Enabled = false;
                    btnTempList.Enabled = false;
                    buttonTemplate.Visible = false;
                    cmbCode.SelectedIndex = 0;
                    cmbCode.Enabled = false;
                    BindCmdResolution(false);
                }
            }
        }

        /// <summary>
        /// Checking restarts the source search from scratch and disables start and stop until
        /// sources are found. Unchecking only enables manual selection; timer1_Tick then does
        /// nothing on each tick.
        /// </summary>
        private void checkBoxVideo_CheckedChanged(object sender, EventArgs e)
        {
            buttonVideo.Enabled = !checkBoxVideo.Checked;
            if (checkBoxVideo.Checked)
            {
                InitializationVideo();
                buttonStart.Enabled = false;
                buttonStop.Enabled = false;
            }
        }

        /// <summary>
        /// Stops the timer while clearing sources, thumbnails, start frames, frame counts and the
        /// output range, then restarts it. isTimeer is left unchanged; timer1_Tick sets it back to
        /// true after calling this when the info drive vanishes.
        /// </summary>
        private void InitializationVideo()
        {
            timer1.Stop();
            infoPath = "";
            videoPath1 = "";
            videoPath2 = "";
            videoPath3 = "";
            videoPath4 = "";
            videoPath5 = "";
            videoPath6 = "";

            pictureBox1.Image = null;
            pictureBox2.Image = null;
            pictureBox3.Image = null;
            pictureBox4.Image = null;
            pictureBox5.Image = null;
            pictureBox6.Image = null;
            pictureBoxEffectChart.Image = null;

            numericUpDownVideo1.Value = 0;
            numericUpDownVideo2.Value = 0;
            numericUpDownVideo3.Value = 0;
            numericUpDownVideo4.Value = 0;
            numericUpDownVideo5.Value = 0;
            numericUpDownVideo6.Value = 0;

            textBoxVideo1.Text = "";
            textBoxVideo2.Text = "";
            textBoxVideo3.Text = "";
            textBoxVideo4.Text = "";
            textBoxVideo5.Text = "";
            textBoxVideo6.Text = "";

            // The range bars keep their current maxima; only GoVideo restores the 1000 marker.
            trackBarStart.Value = trackBarStart.Minimum;
            trackBarEnd.Value = trackBarEnd.Maximum;

            progressBar2.Value = progressBar2.Maximum;

            progressBarOut.Value = 0;

            buttonDelete.Visible = false;
            timer1.Start();
        }

        /// <summary>
        /// Renders the preview with a chosen template file, setting isEncrypt to false as for other
        /// files from outside the camera's VideoTemplate folder. TempPath now names this file, and
        /// buttonUseTemp_Click stores it when the segment entry is selected.
        /// </summary>
        private void buttonTemplate_Click(object sender, EventArgs e)
        {
            OpenFileDialog fDialog = new OpenFileDialog();
            fDialog.Filter = "PTGUI模板(*.pts)|*.pts";
            if (fDialog.ShowDialog() == DialogResult.OK)
            {
                TempPath = fDialog.FileName;
                pictureBoxEffectChart.LoadingIco = true;
                isEncrypt = false;
                stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
            }
        }

        /// <summary>
        /// Refused while buttonStart is disabled, unless no sections were found. Passes seven
        /// paths, the six sources plus infoPath, to DeleteOptionForm. All state is reset after the
        /// dialog closes, whatever was chosen in it.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (!buttonStart.Enabled && !isDateNull)
            {
                MessageBox.Show("数据处理中，请停止操作后在进行清空操作！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (photoArrayPaths.Count == 6)
            {
                ArrayList pathArray = new ArrayList();
                pathArray.Add(photoArrayPaths[0]);
                pathArray.Add(photoArrayPaths[1]);
                pathArray.Add(photoArrayPaths[2]);
                pathArray.Add(photoArrayPaths[3]);
                pathArray.Add(photoArrayPaths[4]);
                pathArray.Add(photoArrayPaths[5]);
                pathArray.Add(infoPath);
                DeleteOptionForm f = new DeleteOptionForm(pathArray);
                f.ShowDialog();
                InitializationVideo();
            }
            else
            {
                MessageBox.Show("识别相机数据不全！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Any answer other than Yes cancels the close, so FormVideoMain_FormClosed runs only after
        /// a Yes.
        /// </summary>
        private void FormVideoMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result = MessageBox.Show("确认退出程序吗?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// KeyCode is tested without modifiers, so top-row and keypad digits both pass. Every other
        /// key, including Delete and the arrows, is suppressed.
        /// </summary>
        private void cmbBitRate_KeyDown(object sender, KeyEventArgs e)
        {
            //只允许输入数字和退格
            if ((e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                && (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                && e.KeyCode != Keys.Back)
            {
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        #region 模板设置
        /// <summary>
        /// Rebinds comboboxTemplate from FindAllTemplate and selects index, falling back to 0 when
        /// index is past the end. With b true and a mode other than FastPanorama, a segment entry
        /// with an empty file name is appended last. The change handler is detached during
        /// rebinding, so DataSource and SelectedIndex changes start no preview. Returns false when
        /// the list could not be read.
        /// </summary>
        public bool setTemplate(bool b = true, int index = 0)
        {
            comboboxTemplate.SelectedIndexChanged -= comboboxTemplate_SelectedIndexChanged;
            IList<PanoramaTemplate> list = FindAllTemplate();
            if (list != null)
            {
                if (b && comboBoxModel.Text != "高速拼接")
                {
                    list.Add(new PanoramaTemplate()
                    {
                        PanoramaTemplateName = "分段模版",
                        PanoramaTemplateFileName = ""
                    });
                }
                // TempPath is set directly from the list, because the detached handler does not
                // run for this selection.
                TempPath = infoPath + "\\VideoTemplate\\" + list[index < list.Count ? index : 0].PanoramaTemplateFileName;


                comboboxTemplate.DataSource = list;
                comboboxTemplate.DisplayMember = "PanoramaTemplateName";
                comboboxTemplate.ValueMember = "PanoramaTemplateFileName";

                if (index >= list.Count)
                {
                    comboboxTemplate.SelectedIndex = 0;
                }
                else
                {
                    comboboxTemplate.SelectedIndex = index;
                }
                comboboxTemplate.SelectedIndexChanged += comboboxTemplate_SelectedIndexChanged;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 查找模板
        /// </summary>
        /// <returns></returns>
        private IList<PanoramaTemplate> FindAllTemplate()
        {
            // Each line of VideoTemplate.txt holds id, name and file name, where the file name is
            // relative to infoPath\VideoTemplate. Any unreadable line or file shows an error and
            // returns null, which setTemplate reports as false.
            try
            {
                IList<PanoramaTemplate> list = new List<PanoramaTemplate>();
                string path = infoPath + "\\VideoTemplate.txt";
                IList<string> lines = CommonOperation.GetInfoText(path);
                foreach (string line in lines)
                {
                    var strArr = line.Split(',');
                    PanoramaTemplate template = new PanoramaTemplate();
                    template.PanoramaTemplateId = Convert.ToInt64(strArr[0]);
                    template.PanoramaTemplateName = strArr[1];
                    template.PanoramaTemplateFileName = strArr[2];
                    list.Add(template);
                }
                return list;
            }
            catch (Exception)
            {
                MessageBox.Show("加载相机模板时出错！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Selecting the segment entry, whose value is empty, shows the import button and disables
        /// adjusting. Selecting a camera template hides import, enables adjusting except in
        /// FastPanorama, and renders a preview with isEncrypt true. The DoWorkAsync delegate polls
        /// LoadingIco every 100 ms until it turns false.
        /// </summary>
        private void comboboxTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboboxTemplate.SelectedValue.ToString() == "")
            {
                buttonTemplate.Visible = true;
                btnTempAdjust.Enabled = false;
            }
            else
            {
                buttonTemplate.Visible = false;
                if (comboBoxModel.Text == "高速拼接")
                {
                    btnTempAdjust.Enabled = false;
                }
                else
                {
                    btnTempAdjust.Enabled = true;
                }
                TempPath = infoPath + "\\VideoTemplate\\" + comboboxTemplate.SelectedValue;
                pictureBoxEffectChart.LoadingIco = true;
                DoWorkAsync(o =>
                {
                    while (pictureBoxEffectChart.LoadingIco)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    return 0;
                }, 100, r =>
                {
                });
                isEncrypt = true;
                stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
            }
        }
        #endregion

        /// <summary>
        /// 未完成的拼接帧数
        /// </summary>
        private int GetStitchFrame(string outPath)
        {
            // Counts the frames already written to Backup; setLoad passes the total to
            // StitchVideoOperation. No mp4 gives 0, and a single file gives its own count. With
            // several files and a videolist.txt, a file counts only if its path with doubled
            // backslashes, such as ...\\Backup\\part1.mp4, appears in the list. Unlisted files are
            // deleted, then the list itself. Without a list, all files are summed.
            string[] outFile = System.IO.Directory.GetFiles(outPath, "*.mp4", SearchOption.TopDirectoryOnly);
            if (outFile.Length == 0)
            {
                return 0;
            }
            else
            {
                double frameCount;
                if (outFile.Length == 1)
                {
                    frameCount = OpencvOperation.GetVideoFrameCount(outFile[0]);
                    return Convert.ToInt32(frameCount);
                }
                else
                {
                    string videolist = outPath + "\\videolist.txt";
                    if (System.IO.File.Exists(videolist))
                    {
                        string allVideoText = System.IO.File.ReadAllText(videolist);
                        int count = 0;
                        foreach (string s in outFile)
                        {
                            string escapedPath = s.Replace("\\", "\\\\");
                            if (allVideoText.Contains(escapedPath))
                            {
                                frameCount = OpencvOperation.GetVideoFrameCount(s);
                                count += Convert.ToInt32(frameCount);
                            }
                            else
                            {
                                System.IO.File.Delete(s);
                            }
                        }
                        System.IO.File.Delete(videolist);

                        return count;
                    }
                    else
                    {
                        int count = 0;
                        foreach (string s in outFile)
                        {
                            frameCount = OpencvOperation.GetVideoFrameCount(s);
                            count += Convert.ToInt32(frameCount);
                        }
                        return count;
                    }
                }
            }
        }

        private void buttonSync_Click(object sender, EventArgs e)
        {
            stitchOper.WavSyn();
        }

        /// <summary>
        /// Requires LocalTempPath, which is set once a preview result has arrived. FormTempAdjust
        /// receives it together with Temp\Project2.pts. On OK the preview is rebuilt from
        /// Project2.pts with isEncrypt false.
        /// </summary>
        private void btnTempAdjust_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(LocalTempPath))
            {
                string ptsPath = Application.StartupPath + "\\Temp\\Project2.pts";
                FormTempAdjust form = new FormTempAdjust(LocalTempPath, ptsPath, StitchType.PTGui);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    TempPath = ptsPath;
                    isEncrypt = false;
                    pictureBoxEffectChart.ImageDispose();
                    pictureBoxEffectChart.LoadingIco = true;
                    stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
                }
            }
        }

        private void btnTempList_Click(object sender, EventArgs e)
        {
            TempListForm form = new TempListForm();
            form.ShowDialog();
        }

        //拼合方式切换
        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching mode shows the loading icon, passes the new type to stitchOper and deletes
            // cached preview files. FastPanorama drops the segment entry, disables template tools,
            // forces code type 0 (which hides the bit rate controls) and offers four widths. Other
            // modes restore the segment entry, six widths and the tools. The preview is then
            // rendered with the rebuilt TempPath.
            pictureBoxEffectChart.LoadingIco = true;
            DoWorkAsync(o =>
            {
                while (pictureBoxEffectChart.LoadingIco)
                {
                    System.Threading.Thread.Sleep(100);
                }
                return 0;
            }, 100, r =>
            {
            });

            var stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGui : StitchType.Self;
            SetStitchType(out stitchType);
            stitchOper.SetStitchType(stitchType);
            DeletePreTempFile();
            if (stitchType == StitchType.FastPanorama)
            {
                setTemplate(false, comboboxTemplate.SelectedIndex);
                btnTempAdjust.Enabled = false;
                buttonUseTemp.Enabled = false;
                btnTempList.Enabled = false;
                buttonTemplate.Visible = false;
                cmbCode.SelectedIndex = 0;
                cmbCode.Enabled = false;
                BindCmdResolution(false);
            }
            else
            {
                setTemplate(true, comboboxTemplate.SelectedIndex);
                BindCmdResolution();
                // setTemplate has just reselected the previous index, so this tests the same
                // position. At index 4 adjusting is disabled and import hidden; any other index
                // enables adjusting.
                if (comboboxTemplate.SelectedIndex == 4)
                {
                    btnTempAdjust.Enabled = false;
                    buttonUseTemp.Enabled = true;
                    btnTempList.Enabled = true;
                    buttonTemplate.Visible = false;
                }
                else
                {
                    btnTempAdjust.Enabled = true;
                    buttonUseTemp.Enabled = true;
                    btnTempList.Enabled = true;
                }
                cmbCode.Enabled = true;
            }

            stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
        }

        #region 效果图相关

        /// <summary>
        /// Releasing the preview thumb renders that frame. The bar and the fill button stay
        /// disabled until stitchOper_ShowStitchImgEvent re-enables the bar and, when no output is
        /// running, setVideoOperate re-enables the rest.
        /// </summary>
        private void trackBarPreview_MouseUp(object sender, MouseEventArgs e)
        {
            isPreviewMouseUp = true;
            trackBarPreview.Enabled = false;
            btnFill.Enabled = false;
            showVideo(trackBarPreview.Value);
        }

        /// <summary>
        /// Clamps the preview into the selected range, which re-enters this handler. It then moves
        /// the one-pixel red marker over a 472-pixel span from x = 51: value 4500 of 9000 puts it
        /// at 51 + 236 = 287.
        /// </summary>
        private void trackBarPreview_ValueChanged(object sender, EventArgs e)
        {
            if (trackBarPreview.Value < trackBarStart.Value)
            {
                trackBarPreview.Value = trackBarStart.Value;
            }
            else if (trackBarPreview.Value > trackBarEnd.Value)
            {
                trackBarPreview.Value = trackBarEnd.Value;
            }

            lblPreview.Location = new Point(51 + trackBarPreview.Value * 472 / trackBarPreview.Maximum, lblPreview.Location.Y);
            lblPreviewTime.Text = GetVideoTimeLength(trackBarPreview.Value - maxSyncFrame);
        }

        /// <summary>
        /// Adds the current template as a segment starting at the preview frame. With the segment
        /// entry selected, the stored path is TempPath, an imported or adjusted file; otherwise it
        /// is LocalTempPath. The file copy always comes from LocalTempPath, the last rendered
        /// template.
        /// </summary>
        private void buttonUseTemp_Click(object sender, EventArgs e)
        {
            if (comboboxTemplate.SelectedValue != null)
            {
                string path;
                if (comboboxTemplate.SelectedValue.ToString() == "")
                {
                    path = TempPath;
                }
                else
                {
                    path = LocalTempPath;
                }

                AddStitchTemp(path, LocalTempPath);
            }
        }

        /// <summary>
        /// A preview position before maxSyncFrame stores the template at frame 1. Otherwise an
        /// empty list first gets a frame-1 entry copied from LocalTempPath, so buttonStart_Click's
        /// check for a template at or before the start frame can pass. The template is copied to
        /// Project_&lt;frame&gt;.pts and added, or its TempPath replaced if that frame already has
        /// an entry. Preview 900 gives Project_900.pts at 00:00:30.
        /// </summary>
        private void AddStitchTemp(string path, string copyPath)
        {
            int frameIndex = trackBarPreview.Value;

            if (frameIndex < maxSyncFrame)
            {
                frameIndex = 1;
            }
            else
            {
                //插入第一个模版
                if (TempInfo.tempList.Count == 0)
                {
                    string tempPath = TempDirPath + "\\Project_" + 1 + ".pts";
                    if (!System.IO.Directory.Exists(TempDirPath))
                        System.IO.Directory.CreateDirectory(TempDirPath);
                    System.IO.File.Copy(LocalTempPath, tempPath, true);
                    var first = new TempInfoEntity();
                    first.TempPath = tempPath;
                    first.LocalTempPath = tempPath;
                    first.Frame = 1;
                    first.TimePoint = "00:00:00";
                    TempInfo.tempList.Add(first);
                }
            }
            int seconds = frameIndex / 30;
            TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
            string timePoint = string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString().PadLeft(2, '0'),
                timeSpan.Minutes.ToString().PadLeft(2, '0'), timeSpan.Seconds.ToString().PadLeft(2, '0'));

            if (!System.IO.Directory.Exists(TempDirPath))
                System.IO.Directory.CreateDirectory(TempDirPath);

            string tempCopyPath = TempDirPath + "\\Project_" + frameIndex + ".pts";
            System.IO.File.Copy(copyPath, tempCopyPath, true);

            var tempInfo = TempInfo.tempList.Where(l => l.Frame == frameIndex).FirstOrDefault();
            if (tempInfo == null)
            {
                TempInfo.tempList.Add(new TempInfoEntity()
                {
                    TempPath = path,
                    LocalTempPath = tempCopyPath,
                    Frame = frameIndex,
                    TimePoint = timePoint
                });
            }
            else
            {
                tempInfo.TempPath = path;
            }
        }

        /// <summary>
        /// Stores the dialog's settings; height 95 gives fillProportion 95 / 380 = 0.25. With fill
        /// on, a fill preview is composed from Temp\Project.jpg and returns through
        /// stitchOper_StitchFillCompleteEvent. With fill off, the plain Project.jpg is shown.
        /// </summary>
        private void fillForm_ApplyFillEvent(bool isFill, string imgPath, int height, bool isApplyAll)
        {
            this.isFill = isFill;
            fillPath = imgPath;
            fillProportion = Convert.ToDecimal(height) / 380;
            isApplyAllVideo = isApplyAll;

            string imagePath = Application.StartupPath + "\\Temp\\Project.jpg";
            pictureBoxEffectChart.ImageDispose();

            if (isFill)
            {
                pictureBoxEffectChart.LoadingIco = true;
                stitchOper.StitchFillPreview(imagePath, fillProportion, fillPath);
            }
            else
            {
                pictureBoxEffectChart.ImagePath = imagePath;
            }
        }

        #endregion

        /// <summary>
        /// 补地设置
        /// </summary>
        private void btnFill_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current fill settings and reports changes through
            // ApplyFillEvent.
            FillForm form = new FillForm(fillPath, fillProportion, isApplyAllVideo);
            form.ApplyFillEvent += new Action<bool, string, int, bool>(fillForm_ApplyFillEvent);
            form.ShowDialog();
        }

        /// <summary>
        /// 识别相机
        /// </summary>
        /// <returns></returns>
        private bool IdentifyCamera()
        {
            #region 新的盘符查找
            // One-shot detection used by the resume path. The first pass takes the first removable
            // drive with CameraVersion.txt as the info drive. The second pass assigns the other
            // drives to slots by GetWifiMac, after which WpdCommon models fill any empty slots.
            // Returns true only when all seven sources are set; otherwise each path is shown in
            // its own message box and false is returned.
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            if (allDrives != null && allDrives.Length > 0)
            {
                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType.ToString() == "Removable" || d.DriveType.ToString() == "CDRom")
                    {

                        string strPath = d.Name;
                        if (System.IO.File.Exists(strPath + "\\CameraVersion.txt"))
                        {
                            if (infoPath == "")
                            {
                                infoPath = strPath + "\\";
                                string verPath = strPath + "\\CameraVersion.txt";
                                IList<string> verArray = CommonOperation.GetInfoText(verPath);
                                sn = verArray[0];
                                sdHashTable = new Hashtable();
                                sdHashTable.Add("sd1", verArray[1]);
                                sdHashTable.Add("sd2", verArray[2]);
                                sdHashTable.Add("sd3", verArray[3]);
                                sdHashTable.Add("sd4", verArray[4]);
                                sdHashTable.Add("sd5", verArray[5]);
                                sdHashTable.Add("sd6", verArray[6]);
                            }
                            break;
                        }
                    }
                }

                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType.ToString() == "Removable" || d.DriveType.ToString() == "CDRom")
                    {

                        string strPath = d.Name;
                        if (sdHashTable["sd1"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd1"].ToString())
                        {
                            if (videoPath1 == "")
                            {
                                videoPath1 = strPath;
                            }
                        }
                        else if (sdHashTable["sd2"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd2"].ToString())
                        {
                            if (videoPath2 == "")
                            {
                                videoPath2 = strPath;
                            }
                        }
                        else if (sdHashTable["sd3"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd3"].ToString())
                        {
                            if (videoPath3 == "")
                            {
                                videoPath3 = strPath;
                            }
                        }
                        else if (sdHashTable["sd4"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd4"].ToString())
                        {
                            if (videoPath4 == "")
                            {
                                videoPath4 = strPath;
                            }
                        }
                        else if (sdHashTable["sd5"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd5"].ToString())
                        {
                            if (videoPath5 == "")
                            {
                                videoPath5 = strPath;
                            }
                        }
                        else if (sdHashTable["sd6"] != null && CommonOperation.GetWifiMac(strPath) == sdHashTable["sd6"].ToString())
                        {
                            if (videoPath6 == "")
                            {
                                videoPath6 = strPath;
                            }
                        }
                    }
                }
            }
            #endregion


            // sn stays empty when no info drive was found, so the WpdCommon fallback is skipped.
            if (!string.IsNullOrEmpty(sn))
            {
                if (sn.IndexOf("TE-SE-3") > -1 || sn.IndexOf("TEPCSE3") > -1)
                {
                    if (sdHashTable["sd1"] != null && videoPath1 == "")
                    {
                        videoPath1 = WpdCommon.CheckPhoto(sdHashTable["sd1"].ToString());
                    }
                    if (sdHashTable["sd2"] != null && videoPath2 == "")
                    {
                        videoPath2 = WpdCommon.CheckPhoto(sdHashTable["sd2"].ToString());
                    }
                    if (sdHashTable["sd3"] != null && videoPath3 == "")
                    {
                        videoPath3 = WpdCommon.CheckPhoto(sdHashTable["sd3"].ToString());
                    }
                    if (sdHashTable["sd4"] != null && videoPath4 == "")
                    {
                        videoPath4 = WpdCommon.CheckPhoto(sdHashTable["sd4"].ToString());
                    }
                    if (sdHashTable["sd5"] != null && videoPath5 == "")
                    {
                        videoPath5 = WpdCommon.CheckPhoto(sdHashTable["sd5"].ToString());
                    }
                    if (sdHashTable["sd6"] != null && videoPath6 == "")
                    {
                        videoPath6 = WpdCommon.CheckPhoto(sdHashTable["sd6"].ToString());
                    }
                }
            }

            if (infoPath != "" && videoPath1 != "" && videoPath2 != "" && videoPath3 != "" && videoPath4 != "" && videoPath5 != "" && videoPath6 != "")
            {
                return true;
            }
            else
            {
                MessageBox.Show(infoPath);
                MessageBox.Show(videoPath1);
                MessageBox.Show(videoPath2);
                MessageBox.Show(videoPath3);
                MessageBox.Show(videoPath4);
                MessageBox.Show(videoPath5);
                MessageBox.Show(videoPath6);
                return false;
            }
        }

        #region 获取时间长度
        /// <summary>
        /// 通过帧数获取视频时间
        /// </summary>
        private string GetVideoTimeLength(int frameCount)
        {
            // Turns a frame offset into hh:mm:ss at 30 frames per second, dropping partial
            // seconds: 5430 frames give 181 seconds, shown as 00:03:01. Zero or negative offsets,
            // such as positions before maxSyncFrame, give 00:00:00.
            string timeLength = "00:00:00";
            if (frameCount > 0)
            {
                int seconds = frameCount / 30;
                TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
                timeLength = timeSpan.Hours.ToString().PadLeft(2, '0') + ":" + timeSpan.Minutes.ToString().PadLeft(2, '0') + ":" + timeSpan.Seconds.ToString().PadLeft(2, '0');
            }

            return timeLength;
        }
        #endregion
    }
}
