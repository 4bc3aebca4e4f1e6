/*
 * Main window for turning the seven camera recordings of one segment into a panoramic video.
 * Camera storage is found either by timer1_Tick polling removable drives against identifiers read
 * from CameraVersion.txt, or by the manual ClientMainProForm dialog. SetVideoCount builds
 * per-drive segment lists, and GoVideo hands one segment to StitchVideoProOperation. That object
 * reports back through events: per-camera frame counts, start frames, stitched previews, progress
 * and completion. The form keeps shared state in maxSyncFrame/minSyncFrame, TempPath/isEncrypt and
 * TempInfo.tempList, then calls CreatePanoramaVideo. Settings are saved to RunProRecordIni by
 * SetRunRecord so that setLoad can offer to resume an interrupted run; setLoad must run first,
 * because it creates stitchOper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ValnoLio.Frameworks.Configuration;
using ValnoLio.Frameworks.WindowsUI;
using ValnoLio.Frameworks.WindowsUI.DoBusiness;
using Syrorix.Video.Base;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.Base.WindowsPortableDevice;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video
{
    /// <summary>
    /// 类名：FormVideoProMain
    /// </summary>
    public class FormVideoProMain : FormBase
    {
        /// <summary>
        /// Created in setLoad and reused for every segment; every preview, sync and output request
        /// goes through it, and its events are the only way results come back to the form.
        /// </summary>
        private StitchVideoProOperation stitchOper;

        //全部视频列表
        private List<VideoEntity> drive1_List, drive2_List, drive3_List, drive4_List, drive5_List, drive6_List, drive7_List;

        //相机存储碟
        public List<string> photoArrayPaths;

        //视频信息盘路径
        string infoPath = "";

        //序列号
        string sn;

        /// <summary>
        /// Filled through the ref argument of GetVideoInfoText in SetVideoCount. Each entry is a
        /// comma-separated string: ClearErrorProVideo reads field 0 as a 1-based segment number,
        /// and RemoveVideo reads fields 2 to 8 as per-drive flags.
        /// </summary>
        ArrayList errorAr;

        //视频1存储碟
        string videoPath1 = "";

        //视频2存储碟
        string videoPath2 = "";

        //视频3存储碟
        string videoPath3 = "";

        //视频4存储碟
        string videoPath4 = "";

        //视频5存储碟
        string videoPath5 = "";

        //视频6存储碟
        string videoPath6 = "";

        //视频7存储碟
        string videoPath7 = "";

        Hashtable sdHashTable = new Hashtable();

        /// <summary>
        /// True while timer1_Tick is still searching for drives; set false once all eight paths are
        /// known, and set true again when the info disk disappears.
        /// </summary>
        bool isTimeer = true;
        /// <summary>
        /// True when a camera was identified but SetVideoCount found no usable segment;
        /// buttonDelete_Click then allows clearing even though the start button is disabled.
        /// </summary>
        bool isDateNull = false;

        //视频段数
        int videoIndex = 0;

        //最大同步帧数
        int maxSyncFrame = 0;

        //最小同步帧数
        int minSyncFrame = 0;

        //模板路径
        string TempPath, LocalTempPath;

        /// <summary>
        /// Holds the segment template copies named Project_&lt;frame&gt;.pts; LoadTemplates parses
        /// the frame back out of each name, and ClearTemplates deletes the whole folder.
        /// </summary>
        string TempDirPath = Application.StartupPath + "\\Temp\\templates";

        /// <summary>
        /// Passed with TempPath to ShowStitchImage. It is true for templates taken from the
        /// camera's VideoTemplate folder, and false for a file the user imported or one produced by
        /// FormTempAdjust.
        /// </summary>
        bool isEncrypt = true;

        /// <summary>
        /// Set to the fill height divided by 380 in fillForm_ApplyFillEvent; for example, a height
        /// of 95 gives 0.25.
        /// </summary>
        decimal fillProportion;

        bool isFill = false;

        string fillPath = "";

        /// <summary>
        /// When true, stitchOper_CompleteEvent keeps the fill settings for the next run instead of
        /// clearing fillPath, isFill and fillProportion.
        /// </summary>
        bool isApplyAllVideo = false;

        //是否是自动检测
        bool IsAutoDetection = true;

        //减去的帧数
        int ReduceFrame = Convert.ToInt32(AppOperatorFace.Instance.GetValue("ReduceFrame"));

        /// <summary>
        /// Guards showCount and videoFrameCount in stitchOper_SingleVideoLoadedEvent, and the
        /// range-bar geometry in trackBarStart_ValueChanged.
        /// </summary>
        object loadLock = new object();

        /// <summary>
        /// Set when a preview reload was triggered by releasing a slider, so that the next full
        /// reload in stitchOper_SingleVideoLoadedEvent leaves trackBarEnd where the user put it
        /// instead of snapping it to the last frame.
        /// </summary>
        bool isPreviewMouseUp = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormVideoProMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the form is shown: it fixes the culture, stops leftover helper processes,
        /// deletes old preview files, and puts the loading labels inside their picture boxes.
        /// </summary>
        private void FormVideoMain_Load(object sender, EventArgs e)
        {
            // Pins number formatting on the UI thread, so values written to RunProRecordIni as
            // text (such as FillProportion) parse back with Convert in the same format.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("zh-cn");

            //清理进程
            DealProcess(true);

            // Reparenting lets the transparent loading labels draw over the video frame; their
            // Location is now relative to the picture box. Video 7 uses labelVideo8 and
            // pictureBox8.
            labelVideo1.Parent = pictureBox1;
            labelVideo2.Parent = pictureBox2;
            labelVideo3.Parent = pictureBox3;
            labelVideo4.Parent = pictureBox4;
            labelVideo5.Parent = pictureBox5;
            labelVideo6.Parent = pictureBox6;
            labelVideo8.Parent = pictureBox8;
        }

        /// <summary>
        /// setLoad runs here rather than in Load, so its message boxes and resume prompt appear
        /// with the main window already on screen.
        /// </summary>
        private void FormVideoMain_Shown(object sender, EventArgs e)
        {
            setLoad();
        }

        /// <summary>
        /// Ends external helper processes by name. Only when isDelete is true does it also remove
        /// the temp preview files. Any exception is logged and swallowed, so startup and stop
        /// continue either way.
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
        /// Removes the previous stitched preview image and two xml files from the Temp folder, so a
        /// new mode or session never shows output left over from an earlier one.
        /// </summary>
        private void DeletePreTempFile()
        {
            string tempPhotoPath = Application.StartupPath + "\\Temp\\Project.jpg";
            if (File.Exists(tempPhotoPath))
            {
                File.Delete(tempPhotoPath);
            }

            string tempHSPTPath = Application.StartupPath + "\\Temp\\7pt4.xml";
            if (File.Exists(tempHSPTPath))
            {
                File.Delete(tempHSPTPath);
            }

            string tempHSPRPTPath = Application.StartupPath + "\\Temp\\7pt3.xml";
            if (File.Exists(tempHSPRPTPath))
            {
                File.Delete(tempHSPRPTPath);
            }
        }

        /// <summary>
        /// 设置界面
        /// </summary>
        private void setLoad()
        {
            try
            {
                // A pending delete flag from an earlier session is reported once and then cleared,
                // so the warning does not repeat on the next start.
                if (RunProRecordIni.IsDel == "1")
                {
                    MessageBox.Show("检测到上次删除相机数据异常,可能会影响到相机的正常使用,请接入相机重试删除操作!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    RunProRecordIni.IsDel = "0";
                    RunProRecordIni.DelType = "";
                }

                // Stays 0 on a fresh start; on resume it becomes the number of frames already
                // written to the backup folder, and the constructor receives it.
                int frameCount = 0;

                // Lets event handlers that are raised off the UI thread (such as
                // stitchOper_VideoLoadedEvent) touch controls without an
                // InvalidOperationException.
                Control.CheckForIllegalCrossThreadCalls = false;

                cmbBitRate.SelectedIndex = 0;

                cmbCode.SelectedIndex = 0;

                // Subscribed only after the index is set to 0, so the bit-rate box and its labels
                // stay hidden at startup.
                cmbCode.SelectedIndexChanged += cmbCode_SelectedIndexChanged;

                // At startup the box is empty, so the seven-entry list is bound with index 3,
                // which selects the 4000 X 2000 entry.
                BindCmdResolution(true);

                // IsRun is "1" only between SetRunRecord and completion or stop. Resuming also
                // needs the Backup folder under the saved output path; without it the code falls
                // through to a fresh start.
                if (RunProRecordIni.IsRun == "1")
                {
                    string outpath = RunProRecordIni.OutPath + "\\PanoramaVideo\\Backup";
                    //存在中断点
                    if (Directory.Exists(outpath))
                    {
                        DialogResult dr = MessageBox.Show(this, "系统检测到未拼接完成的视频是否继续拼合?", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (dr == DialogResult.Yes)
                        {
                            // The saved IsAutoDetection decides the route. Auto mode re-detects
                            // the drives and exits the program if any of the eight is missing.
                            // Manual mode reuses the saved paths, but only if every folder still
                            // exists.
                            if (RunProRecordIni.IsAutoDetection == "1")
                            {
                                if (!IdentifyCamera())
                                {
                                    MessageBox.Show("未能识别到相机,请将相机接入后重新启动程序!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    Environment.Exit(0);
                                }
                            }
                            else
                            {
                                // Switching to manual mode first; with the box unchecked,
                                // checkBoxVideo_CheckedChanged only enables buttonVideo and does
                                // not reset the paths.
                                checkBoxVideo.Checked = false;
                                if (!Directory.Exists(RunProRecordIni.InfoPath))
                                {
                                    MessageBox.Show("系统未能找到信息盘文件");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath1))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘1");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath2))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘2");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath3))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘3");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath4))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘4");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath5))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘5");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath6))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘6");
                                    return;
                                }
                                if (!Directory.Exists(RunProRecordIni.VideoPath7))
                                {
                                    MessageBox.Show("系统未能找到相机存储盘7");
                                    return;
                                }

                                infoPath = RunProRecordIni.InfoPath;
                                videoPath1 = RunProRecordIni.VideoPath1;
                                videoPath2 = RunProRecordIni.VideoPath2;
                                videoPath3 = RunProRecordIni.VideoPath3;
                                videoPath4 = RunProRecordIni.VideoPath4;
                                videoPath5 = RunProRecordIni.VideoPath5;
                                videoPath6 = RunProRecordIni.VideoPath6;
                                videoPath7 = RunProRecordIni.VideoPath7;
                            }

                            outpath = RunProRecordIni.OutPath + "\\PanoramaVideo\\Backup";

                            // Counts the frames already stitched, so the new
                            // StitchVideoProOperation can continue after them.
                            frameCount = GetStitchFrame(outpath);

                            Control.CheckForIllegalCrossThreadCalls = false;

                            stitchOper = new StitchVideoProOperation(infoPath, frameCount);

                            // The same ten handlers are attached in the fresh-start branch below;
                            // each branch creates its own stitchOper, so they are attached exactly
                            // once per instance.
                            stitchOper.CompleteEvent += stitchOper_CompleteEvent;
                            stitchOper.SetFrameEvent += stitchOper_SetFrameEvent;
                            stitchOper.VideoLoadedEvent += stitchOper_VideoLoadedEvent;
                            stitchOper.SingleVideoLoadedEvent += stitchOper_SingleVideoLoadedEvent;
                            stitchOper.ShowStitchImgEvent += stitchOper_ShowStitchImgEvent;
                            stitchOper.ProgressEvent += stitchOper_ProgressEvent;
                            stitchOper.StopStitchEvent += stitchOper_StopStitchEvent;
                            stitchOper.ErrorMessageEvent += stitchOper_ErrorMessageEvent;
                            stitchOper.InitVideoInfoTimeOut += stitchOper_InitVideoInfoTimeOut;
                            stitchOper.StitchFillCompleteEvent += stitchOper_StitchFillCompleteEvent;

                            string verPath = infoPath + "\\CameraVersion.txt";

                            IList<string> verArray = CommonOperation.GetInfoText(verPath);

                            // The first line of CameraVersion.txt is the serial string; later
                            // checks look for "TE-SE-3" or "TEPCSE3" in it to choose the
                            // copy-to-temp route.
                            sn = verArray[0];

                            photoArrayPaths = new List<string>();
                            photoArrayPaths.Add(videoPath1);
                            photoArrayPaths.Add(videoPath2);
                            photoArrayPaths.Add(videoPath3);
                            photoArrayPaths.Add(videoPath4);
                            photoArrayPaths.Add(videoPath5);
                            photoArrayPaths.Add(videoPath6);
                            photoArrayPaths.Add(videoPath7);

                            // Rebuilds the template list and restores the saved template index;
                            // TempPath is derived from it here, and GoVideo below keeps it because
                            // isSync is false.
                            setTemplate(true, Convert.ToInt32(RunProRecordIni.CmbTemplate));

                            textBoxOutPath.Text = RunProRecordIni.OutPath;
                            cmbResolution.SelectedValue = Convert.ToInt32(RunProRecordIni.Resolution);
                            numericUpDownVideo1.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame1);
                            numericUpDownVideo2.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame2);
                            numericUpDownVideo3.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame3);
                            numericUpDownVideo4.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame4);
                            numericUpDownVideo5.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame5);
                            numericUpDownVideo6.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame6);
                            numericUpDownVideo7.Value = Convert.ToInt32(RunProRecordIni.VideoStartFrame7);

                            // The saved mode is set before the change handler is attached, so
                            // restoring it does not trigger a preview or rebind the resolutions.
                            this.comboBoxModel.Text = RunProRecordIni.CmbModel;
                            this.comboBoxModel.SelectedIndexChanged += comboBoxModel_SelectedIndexChanged;

                            this.cmbCode.SelectedIndex = Convert.ToInt32(RunProRecordIni.RateType);
                            this.cmbBitRate.Text = RunProRecordIni.Rate;

                            isFill = RunProRecordIni.IsFill == "1" ? true : false;
                            fillPath = RunProRecordIni.FillPath;
                            fillProportion = Convert.ToDecimal(RunProRecordIni.FillProportion);

                            isApplyAllVideo = RunProRecordIni.IsApplyAllVideo == "1" ? true : false;

                            StitchType runStitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGUI : StitchType.CUDA;

                            // SetStitchType overwrites the value chosen on the line above, so the
                            // stitch type depends only on the combo-box text.
                            SetStitchType(out runStitchType);

                            stitchOper.SetStitchType(runStitchType);

                            if (SetVideoCount())
                            {
                                isDateNull = false;
                                textBoxIndex.Text = (Convert.ToInt32(RunProRecordIni.Section) + 1).ToString();

                                // Section holds the 0-based segment index; the text box shows it
                                // 1-based, so saved section 2 displays as 3. With isSync false,
                                // GoVideo keeps the restored TempPath and passes false to
                                // InitVideo.
                                GoVideo(Convert.ToInt32(RunProRecordIni.Section), false);

                                // Pushes the seven saved per-camera start frames into stitchOper,
                                // so they match the restored numeric boxes.
                                stitchOper.SetCurrentFrame(Convert.ToInt32(RunProRecordIni.VideoStartFrame1), Convert.ToInt32(RunProRecordIni.VideoStartFrame2), Convert.ToInt32(RunProRecordIni.VideoStartFrame3), Convert.ToInt32(RunProRecordIni.VideoStartFrame4), Convert.ToInt32(RunProRecordIni.VideoStartFrame5), Convert.ToInt32(RunProRecordIni.VideoStartFrame6), Convert.ToInt32(RunProRecordIni.VideoStartFrame7));

                                // GoVideo reset both sync bounds to 0, so the saved values are
                                // reapplied before the preview is requested.
                                maxSyncFrame = Convert.ToInt32(RunProRecordIni.MaxSyncFrame);
                                minSyncFrame = Convert.ToInt32(RunProRecordIni.MinSyncFrame);

                                showVideo(Convert.ToInt32(RunProRecordIni.StartFrame));
                            }
                            else
                            {
                                isDateNull = true;
                            }

                            if (!Directory.Exists(textBoxOutPath.Text))
                            {
                                MessageBox.Show("全景输出位置不存在!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            //加载模板
                            if (Directory.Exists(TempDirPath))
                            {
                                LoadTemplates();
                            }

                            // Locks all editing while leaving a resume possible. buttonStart_Click
                            // sees a caption other than the start caption, keeps isContinue true,
                            // and skips both the output-folder check and SetRunRecord.
                            setVideoOperate(false, false);

                            buttonStart.Enabled = true;
                            buttonStart.Text = "继续生成";

                            // The high-speed mode allows no per-segment templates, adjustment,
                            // import or fixed bit rate, and offers only the four smaller
                            // resolutions; the same block appears in buttonVideo_Click.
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

                // Fresh start: index 0 selects the first mode before its handler is attached, so
                // no preview request is sent while stitchOper is still null.
                comboBoxModel.SelectedIndex = 0;
                comboBoxModel.SelectedIndexChanged += new System.EventHandler(comboBoxModel_SelectedIndexChanged);
                RunProRecordIni.IsRun = "0";

                ClearTemplates();

                // infoPath is still empty here; the camera paths are found later by timer1_Tick or
                // buttonVideo_Click, and frameCount is 0.
                stitchOper = new StitchVideoProOperation(infoPath, frameCount);

                StitchType stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGUI : StitchType.CUDA;
                SetStitchType(out stitchType);

                stitchOper.SetStitchType(stitchType);

                stitchOper.CompleteEvent += stitchOper_CompleteEvent;
                stitchOper.SetFrameEvent += stitchOper_SetFrameEvent;
                stitchOper.VideoLoadedEvent += stitchOper_VideoLoadedEvent;
                stitchOper.SingleVideoLoadedEvent += stitchOper_SingleVideoLoadedEvent;
                stitchOper.ShowStitchImgEvent += stitchOper_ShowStitchImgEvent;
                stitchOper.ProgressEvent += stitchOper_ProgressEvent;
                stitchOper.StopStitchEvent += stitchOper_StopStitchEvent;
                stitchOper.ErrorMessageEvent += stitchOper_ErrorMessageEvent;
                stitchOper.InitVideoInfoTimeOut += stitchOper_InitVideoInfoTimeOut;
                stitchOper.StitchFillCompleteEvent += stitchOper_StitchFillCompleteEvent;

                // Starts polling; the interval is set to 2000 ms in InitializeComponent, and ticks
                // only act while the auto-detection box is checked.
                timer1.Start();
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);

                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Receives the fill preview result. An empty path means fill stitching failed: the user
        /// may retry on the same Project.jpg with the current proportion and image, and a Yes loops
        /// back here. Otherwise the control loads the image from the given path.
        /// </summary>
        private void stitchOper_StitchFillCompleteEvent(string imagePath)
        {
            try
            {
                if (string.IsNullOrEmpty(imagePath))
                {
                    this.pictureBoxEffectChart.Image = null;

                    if (MessageBox.Show("预览图拼合失败!是否重试?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        string project = Application.StartupPath + "\\Temp\\Project.jpg";

                        this.pictureBoxEffectChart.LoadingIco = true;

                        stitchOper.StitchFillPreview(project, fillProportion, fillPath);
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
        /// A timeout while reading video info shows a notice on the UI thread and then calls
        /// InitVideo again with the same isSync. This repeats for as long as timeouts keep being
        /// raised.
        /// </summary>
        private void stitchOper_InitVideoInfoTimeOut(bool isSync)
        {
            this.BeginInvoke(new Action<bool>((param0) =>
            {
                MessageBox.Show("获取视频信息超时,此提示关闭后会尝试重新加载", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                stitchOper.InitVideo(isSync);
            }), isSync);
        }

        /// <summary>
        /// Rebuilds TempInfo.tempList from the files in TempDirPath. The frame is the text between
        /// the last '_' and the last '.', so Project_900.pts gives 900, then 900/30 = 30 s and
        /// "00:00:30". A name without a number there throws, which is caught and shown.
        /// </summary>
        private void LoadTemplates()
        {
            try
            {
                string[] files = Directory.GetFiles(TempDirPath);

                foreach (var file in files)
                {
                    int subIndex = file.LastIndexOf('_') + 1;
                    int length = file.LastIndexOf('.') - subIndex;

                    int frame = Convert.ToInt32(file.Substring(subIndex, length));
                    int sec = frame / 30;
                    System.TimeSpan ts = new System.TimeSpan(0, 0, sec);

                    string timePoint = string.Format("{0}:{1}:{2}", ts.Hours.ToString().PadLeft(2, '0'), ts.Minutes.ToString().PadLeft(2, '0'), ts.Seconds.ToString().PadLeft(2, '0'));
                    TempInfo.tempList.Add(new TempInfoEntity() { TempPath = file, LocalTempPath = file, Frame = frame, TimePoint = timePoint });
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);

                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only index 1 (the fixed-rate entry) uses the typed bit rate, so the rate box and its two
        /// labels are shown only then.
        /// </summary>
        private void cmbCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbCode.SelectedIndex == 1)
            {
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
        /// 显示异常信息
        /// </summary>
        /// <param name="message"></param>
        private void stitchOper_ErrorMessageEvent(string message)
        {
            // Error text from stitchOper is shown on the UI thread through BeginInvoke, so the
            // worker that raised it is not blocked by the dialog.
            this.BeginInvoke(new Action<string>((param0) =>
            {
                MessageBox.Show(message, "异常信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }), message);
        }

        /// <summary>
        /// 拼接中断
        /// </summary>
        private void stitchOper_StopStitchEvent()
        {
            // An interrupted run clears the resume flag, so the next start is treated as fresh. It
            // also resets the progress display and unlocks the editing controls.
            this.BeginInvoke(new Action(() =>
            {
                RunProRecordIni.IsRun = "0";
                labelPro.Text = "0.00%";
                progressBarOut.Value = 0;
                buttonStart.Text = "开始生成";
                setVideoOperate(true, false);
            }));
        }

        /// <summary>
        /// 处理进度
        /// </summary>
        /// <param name="value"></param>
        private void stitchOper_ProgressEvent(int value)
        {
            // -999 is treated as a completion signal and handled like CompleteEvent. Any other
            // value above Maximum is ignored. For example, with Maximum 1100 a value of 550 shows
            // "50.00%".
            this.BeginInvoke(new Action<int>((param0) =>
            {
                if (value == -999)
                {
                    stitchOper_CompleteEvent();
                    return;
                }

                if (value <= progressBarOut.Maximum)
                {
                    progressBarOut.Value = value;
                    labelPro.Text = string.Format("{0}%", Decimal.Round((Convert.ToDecimal(value) / Convert.ToDecimal(progressBarOut.Maximum)) * 100, 2));
                }
            }), value);
        }

        /// <summary>
        /// Handles the stitched preview. LocalTempPath is pointed at Temp\Project.pts, which
        /// btnTempAdjust_Click and AddStitchTemp later copy. A null image means stitching failed;
        /// in high-speed mode the mode falls back to index 0, which raises
        /// comboBoxModel_SelectedIndexChanged and re-previews.
        /// </summary>
        private void stitchOper_ShowStitchImgEvent(Image image)
        {
            try
            {
                LocalTempPath = Application.StartupPath + "\\Temp\\Project.pts";
                this.BeginInvoke(new Action<Image>((param0) =>
                {
                    trackBarPreview.Enabled = true;
                    pictureBoxEffectChart.ImageDispose();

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
                            if (buttonStart.Text == "开始生成")
                            {
                                setVideoOperate(true, false);
                            }
                            buttonStart.Enabled = false;
                            btnFill.Enabled = false;
                        }
                    }
                    else
                    {
                        // With fill enabled the raw image is not shown; the fill preview is
                        // started from Project.jpg instead, and its result arrives in
                        // stitchOper_StitchFillCompleteEvent.
                        if (isFill)
                        {
                            string sourceImg = System.Windows.Forms.Application.StartupPath + "\\Temp\\Project.jpg";

                            stitchOper.StitchFillPreview(sourceImg, fillProportion, fillPath);
                        }
                        else
                        {
                            pictureBoxEffectChart.Image = image;
                        }

                        // Editing is unlocked only when no run is in progress or pending resume,
                        // which is recognised by the start-button caption.
                        if (buttonStart.Text == "开始生成")
                        {
                            setVideoOperate(true, false);
                        }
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
        /// Called once per camera when its first frame loads. ReduceFrame, read from configuration,
        /// is subtracted first; for example, 9000 - 30 = 8970. Camera index 6 maps to pictureBox8
        /// and textBoxVideo7.
        /// </summary>
        private void stitchOper_SingleVideoLoadedEvent(int videoIndex, Image image, long frameCount)
        {
            try
            {
                //视频帧数需要减去指定的帧数
                frameCount = frameCount - ReduceFrame;

                this.BeginInvoke(new Action<int, Image, long>((param0, param1, param2) =>
                {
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
                    else if (videoIndex == 6)
                    {
                        pictureBox8.Image = image;
                        labelVideo8.Visible = false;
                        textBoxVideo7.Text = frameCount.ToString();
                    }

                    // Keeps the smallest frame count seen so far, with -1 meaning none yet.
                    // showCount counts arrivals, not distinct camera indexes.
                    lock (loadLock)
                    {
                        showCount++;
                        if (videoFrameCount == -1)
                        {
                            videoFrameCount = Convert.ToInt32(frameCount);
                        }
                        else if (Convert.ToInt32(frameCount) < videoFrameCount)
                        {
                            videoFrameCount = Convert.ToInt32(frameCount);
                        }
                    }

                    //七路视频全部加载后设置范围
                    if (showCount == 7)
                    {
                        trackBarStart.Maximum = videoFrameCount;
                        trackBarStart.TickFrequency = videoFrameCount / 20;
                        trackBarPreview.Maximum = videoFrameCount;
                        trackBarEnd.Maximum = videoFrameCount;
                        progressBar2.Maximum = videoFrameCount;
                        progressBar2.Value = videoFrameCount;

                        // On resume the saved range is restored. After a slider-release reload the
                        // user's end point is kept; otherwise the end jumps to the last frame.
                        if (RunProRecordIni.IsRun == "1")
                        {
                            trackBarEnd.Value = Convert.ToInt32(RunProRecordIni.EndFrame);
                            trackBarStart.Value = Convert.ToInt32(RunProRecordIni.StartFrame);
                        }
                        else if (!isPreviewMouseUp)
                        {
                            trackBarEnd.Value = videoFrameCount;
                        }
                        else
                        {
                            isPreviewMouseUp = false;
                        }

                        showCount = 0;
                        videoFrameCount = -1;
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
        /// 视频加载完成
        /// </summary>
        int showCount = 0;
        /// <summary>
        /// Pair used by stitchOper_SingleVideoLoadedEvent: showCount counts loaded cameras (0 to
        /// 7), and videoFrameCount holds the running minimum frame count, with -1 meaning no camera
        /// has reported yet.
        /// </summary>
        int videoFrameCount = -1;
        /// <summary>
        /// Raised when all videos are ready. It waits 5000 ms on the raising thread, updates the
        /// end-time label, and then asks for a stitched preview with the current template. The
        /// resume flag is passed as isRun.
        /// </summary>
        private void stitchOper_VideoLoadedEvent()
        {
            bool isRun = RunProRecordIni.IsRun == "0" ? false : true;
            Thread.Sleep(5000);
            // Times are measured from the latest sync frame, so an end of 9020 with maxSyncFrame
            // 20 shows 9000 frames, which is "00:05:00".
            lblEndTime.Text = GetVideoTimeLength(trackBarEnd.Value - maxSyncFrame);
            stitchOper.ShowStitchImage(TempPath, isEncrypt, isRun);
        }

        /// <summary>
        /// Receives each camera's computed start frame and writes it to the matching numeric box;
        /// index 6 also triggers a full preview. maxSyncFrame only grows, while minSyncFrame
        /// restarts at camera 0's value. For example, frames 12, 5, 20 give max 20 and min 5.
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
                    numericUpDownVideo6.Value = frameCount;
                }
                else if (index == 6)
                {
                    numericUpDownVideo7.Value = frameCount;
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
        /// Fills the resolution box with width values and "width X width/2" labels, such as "7680 X
        /// 3840". The list has seven entries when isOnly is true and four when it is false. The
        /// selected width is kept across the switch: 4000 is index 3 in the long list and index 0
        /// in the short one, so the offset is 3.
        /// </summary>
        private void BindCmdResolution(bool isOnly = true)
        {
            int[] widths;
            int index;
            if (isOnly)
            {
                widths = new int[] { 7680, 6000, 5000, 4000, 3000, 2000, 1000 };

                if (cmbResolution.Items.Count > 4)
                {
                    index = cmbResolution.SelectedIndex;
                }
                else if (cmbResolution.Items.Count == 4)
                {
                    // Coming from the four-entry list, for example 3000 at index 1 becomes index 4
                    // in the seven-entry list, which is still 3000.
                    index = cmbResolution.SelectedIndex + 3;
                }
                else
                {
                    index = 3;
                }
            }
            else
            {
                widths = new int[] { 4000, 3000, 2000, 1000 };

                if (cmbResolution.Items.Count > 4)
                {
                    // Coming from the seven-entry list, widths above 4000 (indexes 0 to 3)
                    // collapse to 4000 at index 0, and 2000 at index 5 becomes index 2.
                    if (cmbResolution.SelectedIndex > 3)
                    {
                        index = cmbResolution.SelectedIndex - 3;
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

            DataTable dtSource = new DataTable();
            DataColumn dc = new DataColumn("F_ID", typeof(int));
            DataColumn dc2 = new DataColumn("F_Name", typeof(string));

            dtSource.Columns.Add(dc);
            dtSource.Columns.Add(dc2);

            foreach (int width in widths)
            {
                DataRow dr = dtSource.NewRow();
                dr[0] = width;
                dr[1] = string.Format("{0} X {1}", width, width / 2);
                dtSource.Rows.Add(dr);
            }

            // ValueMember is the numeric width; buttonStart_Click passes
            // cmbResolution.SelectedValue as the output width.
            cmbResolution.DisplayMember = "F_Name";
            cmbResolution.ValueMember = "F_ID";
            cmbResolution.DataSource = dtSource;
            cmbResolution.SelectedIndex = index;
        }

        /// <summary>
        /// 处理完成
        /// </summary>
        private void stitchOper_CompleteEvent()
        {
            // Runs on the UI thread after a finished run. It clears the resume flag and the
            // segment templates, resets fill unless isApplyAllVideo is set, and shows the plain
            // Project.jpg when no fill is used. It then either shuts down, or reports success and
            // re-enables the system's continuous mode.
            this.BeginInvoke(new Action(() =>
           {
               progressBarOut.Value = progressBarOut.Maximum;
               labelPro.Text = "100.00%";

               RunProRecordIni.IsRun = "0";
               buttonStart.Text = "开始生成";
               setVideoOperate(true, false);

               ClearTemplates();

               //当不进行补地操作时清空路径
               if (!isApplyAllVideo)
               {
                   fillPath = "";
                   isFill = false;
                   fillProportion = 0;
               }

               if (!isFill)
               {
                   string sourceImg = Application.StartupPath + "\\Temp\\Project.jpg";

                   pictureBoxEffectChart.ImagePath = sourceImg;
               }

               // With the shutdown box ticked, CommonOperation.Shutdown is called and the
               // application exits, without the success message.
               if (chbShutdown.Checked)
               {
                   CommonOperation.Shutdown();
                   Application.Exit();
               }
               else
               {
                   MessageBox.Show("全景视频生成成功！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                   progressBarOut.Value = 0;
                   labelPro.Text = "0.00%";
                   SystemSleep.EnableContinuous();
               }
           }));
        }

        /// <summary>
        /// 清空模板
        /// </summary>
        private void ClearTemplates()
        {
            // Clears both the in-memory list and the folder of copies. Template frames belong to
            // one segment, so every segment change calls this first.
            TempInfo.tempList.Clear();
            if (Directory.Exists(TempDirPath))
            {
                Directory.Delete(TempDirPath, true);
            }
        }

        /// <summary>
        /// 显示视频数据
        /// </summary>
        private void showVideo(int frame = 0)
        {
            // Shows the loading indicators, then asks stitchOper for all seven cameras at the
            // given frame, together with the current sync bounds.
            setVideoState(true);

            stitchOper.ShowVideo(frame, minSyncFrame, maxSyncFrame);
        }

        /// <summary>
        /// 显示视频预览状态
        /// </summary>
        /// <param name="b"></param>
        private void setVideoState(bool b)
        {
            // The seven per-camera loading labels and the preview's loading icon are switched
            // together; video 7 uses labelVideo8.
            labelVideo1.Visible = b;
            labelVideo2.Visible = b;
            labelVideo3.Visible = b;
            labelVideo4.Visible = b;
            labelVideo5.Visible = b;
            labelVideo6.Visible = b;
            labelVideo8.Visible = b;

            pictureBoxEffectChart.LoadingIco = b;
        }

        /// <summary>
        /// Reloads one camera after its start frame was changed by hand. If the preview is past
        /// maxSyncFrame, the frame sent for the template is preview + frame - minSyncFrame; for
        /// example, 300 + 15 - 5 = 310. The sync bounds are then widened to include the new frame.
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
        /// 调整视频1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo1_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo1, 0, Convert.ToInt32(numericUpDownVideo1.Value));
        }

        /// <summary>
        /// 调整视频2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo2_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo2, 1, Convert.ToInt32(numericUpDownVideo2.Value));
        }

        /// <summary>
        /// 调整视频3
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo3_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo3, 2, Convert.ToInt32(numericUpDownVideo3.Value));
        }

        /// <summary>
        /// 调整视频4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo4_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo4, 3, Convert.ToInt32(numericUpDownVideo4.Value));
        }

        /// <summary>
        /// 调整视频5
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo5_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo5, 4, Convert.ToInt32(numericUpDownVideo5.Value));
        }

        /// <summary>
        /// 调整视频6
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVideo6_Click(object sender, EventArgs e)
        {
            RefreshVideo(labelVideo6, 5, Convert.ToInt32(numericUpDownVideo6.Value));
        }

        /// <summary>
        /// 视频拼接起点值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarStart_ValueChanged(object sender, EventArgs e)
        {
            // Keeps at least 30 frames between start and end by pulling start back; for example,
            // end 100 and start 90 moves start to 70. Setting Value re-enters this handler once
            // with the corrected value. The preview marker is pushed forward so it never sits
            // before the start.
            if (trackBarStart.Value < maxSyncFrame)
            {
                if ((trackBarEnd.Value - trackBarStart.Value) < 30)
                {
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
            if (trackBarPreview.Value < trackBarStart.Value)
            {
                trackBarPreview.Value = trackBarStart.Value;
            }
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(loadLock, ref lockTaken);

                // The range bar spans 625 px from x = 51. For example, with start 200, end 800 and
                // maximum 1000 it is 375 px wide and begins at x = 176.
                progressBar2.Width = ((trackBarEnd.Value - trackBarStart.Value) * 625 / trackBarEnd.Maximum);

                progressBar2.Location = new Point(51 + trackBarStart.Value * 625 / trackBarEnd.Maximum, progressBar2.Location.Y);

                lblStarTime.Text = GetVideoTimeLength(trackBarStart.Value - maxSyncFrame);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(loadLock);
            }
        }

        /// <summary>
        /// 视频拼接终点值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarEnd_ValueChanged(object sender, EventArgs e)
        {
            // If start is before maxSyncFrame, end stays at least start + 30; otherwise it stays
            // at least maxSyncFrame + 30. For example, maxSyncFrame 20 and end 40 moves end to 50.
            // The preview marker is pulled back so it never passes the end.
            if (trackBarStart.Value < maxSyncFrame)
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
            if (trackBarPreview.Value > trackBarEnd.Value)
            {
                trackBarPreview.Value = trackBarEnd.Value;
            }
            progressBar2.Width = ((trackBarEnd.Value - trackBarStart.Value) * 625 / trackBarEnd.Maximum);
            lblEndTime.Text = GetVideoTimeLength(trackBarEnd.Value - maxSyncFrame);
        }

        /// <summary>
        /// 视频拼接起点值确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarStart_MouseUp(object sender, MouseEventArgs e)
        {
            // Refreshes the preview only when dragging start also dragged the preview marker with
            // it, which is when both values are equal.
            if (trackBarStart.Value == trackBarPreview.Value)
            {
                showVideo(trackBarPreview.Value);
            }
        }

        /// <summary>
        /// 视频拼接终点值确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarEnd_MouseUp(object sender, MouseEventArgs e)
        {
            // Same check for the end slider. isPreviewMouseUp is set so that the reload does not
            // reset trackBarEnd to the full length.
            if (trackBarEnd.Value == trackBarPreview.Value)
            {
                isPreviewMouseUp = true;
                showVideo(trackBarPreview.Value);
            }
        }

        /// <summary>
        /// 浏览输出目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOutPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog openFileDialog = new FolderBrowserDialog();
            openFileDialog.Description = "请选择输出目录";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxOutPath.Text = openFileDialog.SelectedPath;
            }
        }

        /// <summary>
        /// 生成视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Validates the output, then starts or continues a run. A new run requires that no
            // PanoramaVideo folder exists yet and that the bit-rate text is an integer no greater
            // than 24000. After template setup the frame total is computed, the settings are
            // saved, and CreatePanoramaVideo is called with them.
            try
            {
                bool isContinue = true;
                if (!Directory.Exists(textBoxOutPath.Text))
                {
                    MessageBox.Show("全景输出位置不存在!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Output paths containing Chinese characters are rejected before anything is
                // written.
                if (CommonOperation.HasChinese(textBoxOutPath.Text))
                {
                    MessageBox.Show("全景输出位置不允许包含中文路径!请重新选择!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Controls are locked and stop is enabled before validation; each early return
                // below unlocks them again with setVideoOperate(true, false).
                setVideoOperate(false, true);
                if (buttonStart.Text == "开始生成")
                {
                    string path = textBoxOutPath.Text + "\\PanoramaVideo";
                    if (Directory.Exists(path))
                    {
                        MessageBox.Show("全景输出位置下已存在PanoramaVideo文件夹，请重新选择输出目录或删除PanoramaVideo文件夹!", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true, false);
                        return;
                    }

                    int rate;
                    // The text is checked even when the dynamic-rate entry hides the box; setLoad
                    // selects item 0, "24000", so it parses by default. A failed parse leaves rate
                    // at 0, which picks the "please enter" message.
                    if (!int.TryParse(cmbBitRate.Text, out rate) || rate > 24000)
                    {
                        MessageBox.Show(rate > 24000 ? "码率最大不能超过24000" : "请输入码率", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true, false);
                        return;
                    }

                    isContinue = false;
                }

                // Single-template mode is used when a real template is selected or no segment
                // templates exist. The list is replaced by one entry at frame 1 that points at
                // LocalTempPath, the Project.pts written by the last successful preview.
                if (comboboxTemplate.SelectedValue.ToString() != "" || TempInfo.tempList.Count == 0)
                {
                    if (TempInfo.tempList.Count > 0)
                    {
                        DialogResult rs = MessageBox.Show("您已设置了分段模板，但未选择使用分段模板拼接，确认使用当前模板开始拼接？", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                        if (rs == DialogResult.No)
                        {
                            setVideoOperate(true, false);
                            return;
                        }
                    }
                    TempInfo.tempList.Clear();

                    TempInfoEntity entity = new TempInfoEntity();
                    entity.TempPath = LocalTempPath;
                    entity.LocalTempPath = LocalTempPath;
                    entity.Frame = 1;
                    entity.TimePoint = "00:00:00";
                    TempInfo.tempList.Add(entity);
                }
                else
                {
                    // Segment-template mode: the start frame is treated as 1 when 0. For example,
                    // with start 0 and templates only at frames 900 and 1800, no entry has Frame
                    // <= 1 and the run is refused.
                    int startFrame = trackBarStart.Value == 0 ? 1 : trackBarStart.Value;

                    //起始帧必须要有一个模板
                    if (TempInfo.tempList.Where(l => l.Frame <= startFrame).Count() == 0)
                    {
                        MessageBox.Show("请设置起始帧使用的模版", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        setVideoOperate(true, false);
                        return;
                    }

                }

                // The record is written only for a new run, so resuming keeps the settings and
                // section of the original run.
                if (!isContinue)
                {
                    SetRunRecord();
                }

                // Output frames run from the latest sync frame to the end; for example, end 9000
                // and maxSyncFrame 20 give 8980. If start is past the sync frames, the spread
                // between cameras is subtracted as well: 9000 - 500 - (20 - 5) = 8485.
                int frameCount = trackBarEnd.Value - maxSyncFrame;

                if (trackBarStart.Value > maxSyncFrame)
                {
                    frameCount = trackBarEnd.Value - trackBarStart.Value - (maxSyncFrame - minSyncFrame);
                }

                // The bar gets 10% headroom, so 8980 frames give Maximum 9878;
                // stitchOper_ProgressEvent ignores values above Maximum.
                progressBarOut.Maximum = frameCount + Convert.ToInt32(frameCount * 0.1);

                buttonStart.Text = "生成中...";
                // Paired with EnableContinuous in stitchOper_CompleteEvent and in
                // FormVideoMain_FormClosed.
                SystemSleep.DisableContinuous();

                StitchType stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGUI : StitchType.CUDA;

                SetStitchType(out stitchType);

                stitchOper.SetStitchType(stitchType);

                // For the third mode, stitchOper computes the progress range itself, from the full
                // video length, the output frames and whether fill is on.
                if (stitchType == StitchType.PANO2VR)
                {
                    progressBarOut.Maximum = stitchOper.GetProMaxValue(trackBarEnd.Maximum, frameCount, isFill);
                }

                bool isCopy = false;

                stitchOper.CreatePanoramaVideo(textBoxOutPath.Text, Convert.ToInt32(cmbResolution.SelectedValue), stitchType, (CodeType)cmbCode.SelectedIndex, Convert.ToInt32(cmbBitRate.Text), TempInfo.tempList, trackBarStart.Value, trackBarEnd.Value, maxSyncFrame, minSyncFrame, frameCount, isFill, fillPath, fillProportion, isContinue, isCopy);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);

                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps the mode text to a StitchType: "PTGUI" and "自身" map directly, and any other text,
        /// including the high-speed entry, maps to PANO2VR. Because the parameter is out, whatever
        /// the caller computed beforehand is replaced.
        /// </summary>
        private void SetStitchType(out StitchType stitchType)
        {
            if (comboBoxModel.Text == "PTGUI")
            {
                stitchType = StitchType.PTGUI;
            }
            else if (comboBoxModel.Text == "自身")
            {
                stitchType = StitchType.CUDA;
            }
            else
            {
                stitchType = StitchType.PANO2VR;
            }
        }

        /// <summary>
        /// Saves everything setLoad needs to rebuild the run after a restart: drive paths, output,
        /// range, per-camera start frames, sync bounds, mode, rate, fill and detection mode. It
        /// reads photoArrayPaths[0] to [6], so all seven paths must be present.
        /// </summary>
        private void SetRunRecord()
        {
            RunProRecordIni.IsRun = "1";
            RunProRecordIni.VideoPath1 = photoArrayPaths[0];
            RunProRecordIni.VideoPath2 = photoArrayPaths[1];
            RunProRecordIni.VideoPath3 = photoArrayPaths[2];
            RunProRecordIni.VideoPath4 = photoArrayPaths[3];
            RunProRecordIni.VideoPath5 = photoArrayPaths[4];
            RunProRecordIni.VideoPath6 = photoArrayPaths[5];
            RunProRecordIni.VideoPath7 = photoArrayPaths[6];
            RunProRecordIni.InfoPath = infoPath;
            RunProRecordIni.OutPath = textBoxOutPath.Text;
            RunProRecordIni.Rate = cmbBitRate.Text;
            RunProRecordIni.Section = videoIndex.ToString();
            RunProRecordIni.StartFrame = trackBarStart.Value.ToString();
            RunProRecordIni.EndFrame = trackBarEnd.Value.ToString();
            RunProRecordIni.Resolution = cmbResolution.SelectedValue.ToString();
            RunProRecordIni.CmbTemplate = comboboxTemplate.SelectedIndex.ToString();
            RunProRecordIni.VideoStartFrame1 = numericUpDownVideo1.Value.ToString();
            RunProRecordIni.VideoStartFrame2 = numericUpDownVideo2.Value.ToString();
            RunProRecordIni.VideoStartFrame3 = numericUpDownVideo3.Value.ToString();
            RunProRecordIni.VideoStartFrame4 = numericUpDownVideo4.Value.ToString();
            RunProRecordIni.VideoStartFrame5 = numericUpDownVideo5.Value.ToString();
            RunProRecordIni.VideoStartFrame6 = numericUpDownVideo6.Value.ToString();
            RunProRecordIni.VideoStartFrame7 = numericUpDownVideo7.Value.ToString();
            RunProRecordIni.MaxSyncFrame = maxSyncFrame.ToString();
            RunProRecordIni.MinSyncFrame = minSyncFrame.ToString();
            RunProRecordIni.CmbModel = comboBoxModel.Text;
            RunProRecordIni.RateType = cmbCode.SelectedIndex.ToString();
            RunProRecordIni.IsFill = isFill ? "1" : "0";
            RunProRecordIni.FillPath = fillPath;
            RunProRecordIni.FillProportion = fillProportion.ToString();
            RunProRecordIni.IsApplyAllVideo = isApplyAllVideo ? "1" : "0";
            RunProRecordIni.IsAutoDetection = IsAutoDetection ? "1" : "0";
        }

        /// <summary>
        /// b switches the editing controls and c switches only the stop button. Even when editing
        /// is enabled, the manual browse button stays off while auto detection is checked.
        /// </summary>
        private void setVideoOperate(bool b, bool c)
        {
            this.groupBoxVideo.Enabled = b;
            groupBoxVideo1.Enabled = b;
            groupBoxVideo2.Enabled = b;
            groupBoxVideo3.Enabled = b;
            groupBoxVideo4.Enabled = b;
            groupBoxVideo5.Enabled = b;
            groupBoxVideo6.Enabled = b;
            groupBoxVideo7.Enabled = b;
            groupBoxSyn.Enabled = b;
            groupBoxSet.Enabled = b;
            groupBox12.Enabled = b;

            buttonStart.Enabled = b;

            checkBoxVideo.Enabled = b;

            comboBoxModel.Enabled = b;

            btnFill.Enabled = b;

            if (b)
            {
                buttonVideo.Enabled = !checkBoxVideo.Checked;
            }
            else
            {
                buttonVideo.Enabled = false;
            }

            buttonStop.Enabled = c;
        }

        /// <summary>
        /// 中断视频生成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEnd_Click(object sender, EventArgs e)
        {

            // A lone frame-1 entry is the one buttonStart_Click creates in single-template mode;
            // removing it keeps it from counting as a user segment template later.
            if (TempInfo.tempList.Count == 1 && TempInfo.tempList.Where(l => l.Frame == 1).Count() == 1)
            {
                TempInfo.tempList.Clear();
            }
            stitchOper.StopPanoramaVideo();
            // Helper processes are stopped without deleting the temp preview files, so the current
            // preview stays usable.
            DealProcess(false);
        }

        /// <summary>
        /// Restores the system's continuous mode, ends every helper process through
        /// CommonOperation.DealAllProcess, and exits the application.
        /// </summary>
        private void FormVideoMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            SystemSleep.EnableContinuous();
            CommonOperation.DealAllProcess();
            Application.Exit();
        }

        /// <summary>
        /// Auto-detection loop, active only while the box is checked. Until all eight paths are
        /// known, each tick scans removable and CD drives. After that it finishes setup once; then
        /// it only watches for the info disk to disappear. Exceptions are logged and the next tick
        /// tries again.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (checkBoxVideo.Checked)
            {
                try
                {
                    if (isTimeer)
                    {

                        if (videoPath1 == "" || videoPath2 == "" || videoPath3 == "" || videoPath4 == "" || videoPath5 == "" || videoPath6 == "" || videoPath7 == "")
                        {
                            DriveInfo[] driveArr = DriveInfo.GetDrives();

                            if (driveArr != null && driveArr.Length > 0)
                            {
                                foreach (DriveInfo drive in driveArr)
                                {
                                    // A drive whose GetWifiMac value matches a stored identifier
                                    // becomes that camera's path. Drives listed before the info
                                    // disk in the same pass can only match on a later tick,
                                    // because the table is empty until then.
                                    if (drive.DriveType.ToString() == "Removable" || drive.DriveType.ToString() == "CDRom")
                                    {
                                        string diskPath = drive.Name;//磁盘路径
                                        if (sdHashTable["sd1"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd1"].ToString())
                                        {
                                            if (videoPath1 == "")
                                            {
                                                videoPath1 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd2"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd2"].ToString())
                                        {
                                            if (videoPath2 == "")
                                            {
                                                videoPath2 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd3"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd3"].ToString())
                                        {
                                            if (videoPath3 == "")
                                            {
                                                videoPath3 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd4"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd4"].ToString())
                                        {
                                            if (videoPath4 == "")
                                            {
                                                videoPath4 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd5"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd5"].ToString())
                                        {
                                            if (videoPath5 == "")
                                            {
                                                videoPath5 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd6"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd6"].ToString())
                                        {
                                            if (videoPath6 == "")
                                            {
                                                videoPath6 = diskPath;
                                            }
                                        }
                                        else if (sdHashTable["sd7"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd7"].ToString())
                                        {
                                            if (videoPath7 == "")
                                            {
                                                videoPath7 = diskPath;
                                            }
                                        }
                                        else if (File.Exists(diskPath + @"\CameraVersion.txt"))
                                        {
                                            if (infoPath == "")
                                            {
                                                infoPath = diskPath + @"\";

                                                string verPath = diskPath + @"\CameraVersion.txt";
                                                IList<string> verArray = CommonOperation.GetInfoText(verPath);
                                                sn = verArray[0];

                                                sdHashTable = new Hashtable();
                                                sdHashTable.Add("sd1", verArray[1]);
                                                sdHashTable.Add("sd2", verArray[2]);
                                                sdHashTable.Add("sd3", verArray[3]);
                                                sdHashTable.Add("sd4", verArray[4]);
                                                sdHashTable.Add("sd5", verArray[5]);
                                                sdHashTable.Add("sd6", verArray[6]);
                                                sdHashTable.Add("sd7", verArray[7]);
                                            }
                                        }
                                    }
                                }
                            }

                            // For serials containing either marker, cameras not seen as drives are
                            // looked up through WpdCommon.CheckPhoto with the stored identifier.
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
                                if (sdHashTable["sd7"] != null && videoPath7 == "")
                                {
                                    videoPath7 = WpdCommon.CheckPhoto(sdHashTable["sd7"].ToString());
                                }
                            }
                        }
                        else
                        {
                            // All paths are known: searching stops, and the detection mode that
                            // SetRunRecord saves is set to automatic.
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
                                // Other models: the path list is built in camera order, templates
                                // are loaded, segments are counted, and the first segment is
                                // opened. The delete button appears once templates load, even if
                                // no segment was found.
                                photoArrayPaths = new List<string>();
                                photoArrayPaths.Add(videoPath1);
                                photoArrayPaths.Add(videoPath2);
                                photoArrayPaths.Add(videoPath3);
                                photoArrayPaths.Add(videoPath4);
                                photoArrayPaths.Add(videoPath5);
                                photoArrayPaths.Add(videoPath6);
                                photoArrayPaths.Add(videoPath7);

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
                        // After detection, each tick only checks that the info disk is still
                        // present; if it was removed, the form is reset and the search starts
                        // again.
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
        /// 跳转指定视频
        /// </summary>
        /// <param name="index"></param>
        private void GoVideo(int index, bool isSync = true)
        {
            // Opens segment index (0-based) for syncing and preview. The sync bounds, sliders and
            // range bar are reset, and the loading labels are shown. Each camera's video is
            // located, all seven are registered with stitchOper, and InitVideo is called. Results
            // then arrive through SingleVideoLoadedEvent, SetFrameEvent and VideoLoadedEvent, or
            // through InitVideoInfoTimeOut.
            try
            {
                videoIndex = index;
                maxSyncFrame = 0;
                minSyncFrame = 0;
                trackBarStart.Minimum = 0;
                trackBarStart.Value = 0;
                // 1000 is only a placeholder; stitchOper_SingleVideoLoadedEvent sets the real
                // maximum once all seven cameras have reported.
                trackBarEnd.Maximum = 1000;
                trackBarPreview.Value = 0;
                lblPreview.Location = new Point(51, lblPreview.Location.Y);
                progressBar2.Width = 625;
                progressBar2.Location = new Point(51, progressBar2.Location.Y);
                labelVideo1.Visible = true;
                labelVideo2.Visible = true;
                labelVideo3.Visible = true;
                labelVideo4.Visible = true;
                labelVideo5.Visible = true;
                labelVideo6.Visible = true;
                labelVideo8.Visible = true;

                isEncrypt = true;

                // When syncing, a selected segment-template entry (empty value) falls back to the
                // first template, because previews need a real file under the camera's
                // VideoTemplate folder.
                if (isSync)
                {
                    if (comboboxTemplate.SelectedValue.ToString() == "")
                    {
                        comboboxTemplate.SelectedIndex = 0;
                    }
                    TempPath = infoPath + "\\VideoTemplate\\" + comboboxTemplate.SelectedValue;
                }

                setVideoOperate(false, false);

                // Copy route: old temp files 1.mp4 to 7.mp4 are deleted, and the segment is copied
                // through WpdCommon.CopyCache. Once a second, the total size of the temp folder is
                // summed. Any growth resets the idle counter, and 20 polls without growth end the
                // wait with an error.
                if (sn.IndexOf("TE-SE-3") > -1 || (sn.IndexOf("TEPCSE3") > -1 && checkBoxVideo.Checked))
                {
                    for (int i = 1; i < 8; i++) File.Delete(Application.StartupPath + "\\temp\\" + i + ".mp4");
                    WpdCommon.CopyCache(index, sdHashTable);
                    //复制20秒没有进展时（相机上没有该段视频）不再等待
                    long copied = 0;
                    int idle = 0;
                    while (!Enumerable.Range(1, 7).All(i => File.Exists(Application.StartupPath + "\\temp\\" + i + ".mp4")))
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
                    // Each assignment inside the call first points the camera path at its temp
                    // copy and then builds that camera's list from it.
                    drive1_List = CommonOperation.GetWpdVideo(videoPath1 = Application.StartupPath + "\\temp\\1.mp4", index);
                    drive2_List = CommonOperation.GetWpdVideo(videoPath2 = Application.StartupPath + "\\temp\\2.mp4", index);
                    drive3_List = CommonOperation.GetWpdVideo(videoPath3 = Application.StartupPath + "\\temp\\3.mp4", index);
                    drive4_List = CommonOperation.GetWpdVideo(videoPath4 = Application.StartupPath + "\\temp\\4.mp4", index);
                    drive5_List = CommonOperation.GetWpdVideo(videoPath5 = Application.StartupPath + "\\temp\\5.mp4", index);
                    drive6_List = CommonOperation.GetWpdVideo(videoPath6 = Application.StartupPath + "\\temp\\6.mp4", index);
                    drive7_List = CommonOperation.GetWpdVideo(videoPath7 = Application.StartupPath + "\\temp\\7.mp4", index);
                }
                else
                {
                    // Drive route: each camera's file is located with its drive list, the serial
                    // and the error entries, and the camera number 1 to 7 is passed as the last
                    // argument.
                    videoPath1 = CommonOperation.GetVideoPath(photoArrayPaths[0], index, sn, drive1_List, errorAr, 1);
                    videoPath2 = CommonOperation.GetVideoPath(photoArrayPaths[1], index, sn, drive2_List, errorAr, 2);
                    videoPath3 = CommonOperation.GetVideoPath(photoArrayPaths[2], index, sn, drive3_List, errorAr, 3);
                    videoPath4 = CommonOperation.GetVideoPath(photoArrayPaths[3], index, sn, drive4_List, errorAr, 4);
                    videoPath5 = CommonOperation.GetVideoPath(photoArrayPaths[4], index, sn, drive5_List, errorAr, 5);
                    videoPath6 = CommonOperation.GetVideoPath(photoArrayPaths[5], index, sn, drive6_List, errorAr, 6);
                    videoPath7 = CommonOperation.GetVideoPath(photoArrayPaths[6], index, sn, drive7_List, errorAr, 7);
                }

                // Only camera 1's list is checked; an empty list means there are no segments to
                // open.
                if (drive1_List.Count == 0)
                {
                    MessageBox.Show("未能找视频文件,请检查相机型号是否正确", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    buttonVideo.Enabled = true;
                    return;
                }

                stitchOper.ClearVideo();

                // The segment entry, a fixed per-camera name and slot 0 to 6 are registered; the
                // slot is the index later seen in SingleVideoLoadedEvent and SetFrameEvent.
                stitchOper.AddVideo(drive1_List[index], "1.~!@#$.jpg", 0);
                stitchOper.AddVideo(drive2_List[index], "2.~!@#$.jpg", 1);
                stitchOper.AddVideo(drive3_List[index], "3.~!@#$.jpg", 2);
                stitchOper.AddVideo(drive4_List[index], "4.~!@#$.jpg", 3);
                stitchOper.AddVideo(drive5_List[index], "5.~!@#$.jpg", 4);
                stitchOper.AddVideo(drive6_List[index], "6.~!@#$.jpg", 5);
                stitchOper.AddVideo(drive7_List[index], "7.~!@#$.jpg", 6);

                stitchOper.InitVideo(isSync);
                labelPro.Text = "0.00%";
                progressBarOut.Value = 0;
                pictureBoxEffectChart.ImageDispose();
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);

                MessageBox.Show(string.Format("程序异常:{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取视频总数
        /// </summary>
        /// <returns></returns>
        private bool SetVideoCount()
        {
            // Counts the segments that can be stitched and writes the count to labelAllCount. On
            // the copy route the count comes from camera 1's storage. Otherwise info.txt is
            // required: the per-drive lists are split from it, broken entries are cleaned up, and
            // the count becomes the smallest list length. Returns true only for a count above
            // zero.
            try
            {
                int count;
                if (sn.IndexOf("TE-SE-3") > -1 || (sn.IndexOf("TEPCSE3") > -1 && checkBoxVideo.Checked))
                {
                    count = CommonOperation.GetVideoCount(photoArrayPaths[0]);
                    labelAllCount.Text = count.ToString();
                    if (count > 0)
                    {
                        textBoxIndex.Text = "1";
                        return true;
                    }
                }
                else
                {
                    if (!File.Exists(infoPath + "\\info.txt"))
                    {
                        return false;
                    }

                    //获取电影集合
                    IList<string> infoIndexArray = CommonOperation.GetVideoInfoText(infoPath + "\\info.txt", ref errorAr);

                    drive1_List = CommonOperation.GetVideoSubsection(photoArrayPaths[0], infoIndexArray);
                    drive2_List = CommonOperation.GetVideoSubsection(photoArrayPaths[1], infoIndexArray);
                    drive3_List = CommonOperation.GetVideoSubsection(photoArrayPaths[2], infoIndexArray);
                    drive4_List = CommonOperation.GetVideoSubsection(photoArrayPaths[3], infoIndexArray);
                    drive5_List = CommonOperation.GetVideoSubsection(photoArrayPaths[4], infoIndexArray);
                    drive6_List = CommonOperation.GetVideoSubsection(photoArrayPaths[5], infoIndexArray);
                    drive7_List = CommonOperation.GetVideoSubsection(photoArrayPaths[6], infoIndexArray);

                    ClearErrorProVideo(errorAr);

                    if (!InfoVideoComparison())
                    {
                        MessageBox.Show("Info文件记录与实际视频数量不匹配", "警告信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    //总段数
                    count = drive1_List.Count;
                    if (drive2_List.Count < count)
                    {
                        count = drive2_List.Count;
                    }
                    if (drive3_List.Count < count)
                    {
                        count = drive3_List.Count;
                    }
                    if (drive4_List.Count < count)
                    {
                        count = drive4_List.Count;
                    }
                    if (drive5_List.Count < count)
                    {
                        count = drive5_List.Count;
                    }
                    if (drive6_List.Count < count)
                    {
                        count = drive6_List.Count;
                    }
                    if (drive7_List.Count < count)
                    {
                        count = drive7_List.Count;
                    }

                    labelAllCount.Text = count.ToString();
                    btnTempAdjust.Enabled = true;
                    buttonUseTemp.Enabled = true;
                    if (count > 0)
                    {
                        textBoxIndex.Text = "1";
                        return true;
                    }
                    MessageBox.Show("未能找到可拼合的视频", "警告信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        /// 验证参数视频和实际是否一致
        /// </summary>
        /// <returns></returns>
        private bool InfoVideoComparison()
        {
            // Returns false only when info.txt lists more segments than camera 1 still has after
            // cleanup; SetVideoCount treats that as a warning, not an error.
            IList<string> txtInfo = CommonOperation.GetVideoInfoText(infoPath + "\\info.txt");

            if (txtInfo.Count > drive1_List.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 清除有问题的视频
        /// </summary>
        /// <param name="errorAr"></param>
        private void ClearErrorProVideo(ArrayList errorAr)
        {
            // Uses errorAr to repair mismatched segments. Field 0 minus 1 is the segment index. If
            // no drive has more than one part there, the segment is queued for whole removal. If
            // all drives match camera 1's part count, one part is dropped everywhere; otherwise
            // every drive is trimmed to the smallest count.
            Dictionary<int, string[]> dicErrorIndex = new Dictionary<int, string[]>();

            foreach (string item in errorAr)
            {
                string[] errorstrs = item.Split(',');
                int errorIndex = int.Parse(errorstrs[0]) - 1;

                int count = 0;

                if (errorIndex < drive1_List.Count)
                {
                    count = drive1_List[errorIndex].list.Count;
                }

                //盘默认数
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
                if (errorIndex < drive7_List.Count && drive7_List[errorIndex].list.Count > count)
                {
                    count = drive7_List[errorIndex].list.Count;
                }


                // A segment number listed twice with one part would make Add throw; the exception
                // reaches the catch in SetVideoCount, which returns false.
                if (count == 1)
                {
                    dicErrorIndex.Add(errorIndex, errorstrs);
                }
                else if (count > 1)
                {
                    //最多的的视频和默认相同
                    if ((errorIndex >= drive2_List.Count || keepCount == drive2_List[errorIndex].list.Count) && (errorIndex >= drive3_List.Count || keepCount == drive3_List[errorIndex].list.Count) && (errorIndex >= drive4_List.Count || keepCount == drive4_List[errorIndex].list.Count) && (errorIndex >= drive5_List.Count || keepCount == drive5_List[errorIndex].list.Count) && (errorIndex >= drive6_List.Count || keepCount == drive6_List[errorIndex].list.Count) && (errorIndex >= drive7_List.Count || keepCount == drive7_List[errorIndex].list.Count))
                    {
                        keepCount--;
                    }
                    else   //最多的段数为其他盘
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
                        if (errorIndex < drive7_List.Count && drive7_List[errorIndex].list.Count < keepCount)
                        {
                            keepCount = drive7_List[errorIndex].list.Count;
                        }
                    }


                    RemoveSectionVideo(drive1_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive2_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive3_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive4_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive5_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive6_List.ElementAtOrDefault(errorIndex), keepCount);
                    RemoveSectionVideo(drive7_List.ElementAtOrDefault(errorIndex), keepCount);
                }
            }

            // Removal runs from the highest index down, so deleting one segment does not shift the
            // indexes of segments that are still queued.
            foreach (var item in dicErrorIndex.OrderByDescending(e => e.Key))
            {
                RemoveVideo(item.Key, item.Value);
            }
        }

        /// <summary>
        /// 删除不存在的视频
        /// </summary>
        /// <param name="errorIndex"></param>
        /// <param name="errorstrs"></param>
        private void RemoveVideo(int errorIndex, string[] errorstrs)
        {
            // Fields 2 to 8 stand for cameras 1 to 7; a "0" removes that segment from that
            // camera's list only. For example, "4,x,1,0,1,1,1,1,1" removes index 3 from
            // drive2_List. Field 1 is not read.
            for (int i = 2; i < errorstrs.Length; i++)
            {
                if (errorstrs[i] == "0")
                {
                    if (i == 2)
                    {
                        drive1_List.RemoveAt(errorIndex);
                    }
                    else if (i == 3)
                    {
                        drive2_List.RemoveAt(errorIndex);
                    }
                    else if (i == 4)
                    {
                        drive3_List.RemoveAt(errorIndex);
                    }
                    else if (i == 5)
                    {
                        drive4_List.RemoveAt(errorIndex);
                    }
                    else if (i == 6)
                    {
                        drive5_List.RemoveAt(errorIndex);
                    }
                    else if (i == 7)
                    {
                        drive6_List.RemoveAt(errorIndex);
                    }
                    else if (i == 8)
                    {
                        drive7_List.RemoveAt(errorIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 删除视频
        /// </summary>
        /// <param name="videoEntity"></param>
        /// <param name="keepCount"></param>
        private void RemoveSectionVideo(VideoEntity videoEntity, int keepCount)
        {
            // Trims the part list to keepCount entries by removing repeatedly at position
            // keepCount; a list of 5 with keepCount 3 loses its last 2. A null entry, from a
            // camera lacking that segment, is skipped.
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
        /// 动态获取段数
        /// </summary>
        /// <param name="allCount"></param>
        private void SetVideoCount(int allCount)
        {
            // Used on the copy route, where the count comes from the caller; nothing is loaded
            // here.
            labelAllCount.Text = allCount.ToString();

            if (allCount > 0)
            {
                textBoxIndex.Text = "1";
            }
        }

        /// <summary>
        /// 确认视频段数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonGo_Click(object sender, EventArgs e)
        {
            // The text box is 1-based and GoVideo is 0-based, so entering 3 opens index 2.
            if (CheckIndex())
            {
                ClearTemplates();
                int index = Convert.ToInt32(textBoxIndex.Text);
                GoVideo(index - 1);
            }
        }

        /// <summary>
        /// 前一段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonLast_Click(object sender, EventArgs e)
        {
            // From segment 3 the text becomes 2 and GoVideo(1) is called; segment 1 only shows a
            // message.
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
        /// 下一段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // From segment 3 of 5 the text becomes 4 and GoVideo(3) is called; the last segment
            // only shows a message.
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
        /// 验证段数值
        /// </summary>
        /// <returns></returns>
        private bool CheckIndex()
        {
            // Accepts only numbers from 1 to labelAllCount and normalises the text, so "007"
            // becomes "7"; when the total is 0, every value is rejected.
            if (CommonOperation.IsNumber(textBoxIndex.Text))
            {
                int index = Convert.ToInt32(textBoxIndex.Text);
                textBoxIndex.Text = Convert.ToInt32(textBoxIndex.Text).ToString();

                int allCount = Convert.ToInt32(labelAllCount.Text);

                if (index < 1 || (index > allCount))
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
        /// 第一段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonFirst_Click(object sender, EventArgs e)
        {
            // Jumps to segment 1 without validation; templates are cleared first, as for every
            // segment change.
            textBoxIndex.Text = "1";
            ClearTemplates();
            GoVideo(0);
        }

        /// <summary>
        /// Opens the last segment; with a total of 12 the text becomes 12 and GoVideo(11) is
        /// called.
        /// </summary>
        private void buttonEnd_Click_1(object sender, EventArgs e)
        {
            ClearTemplates();
            int allCount = Convert.ToInt32(labelAllCount.Text);
            textBoxIndex.Text = allCount.ToString();
            GoVideo(allCount - 1);
        }

        /// <summary>
        /// Manual mode: drive paths come from ClientMainProForm. The serial is read from the chosen
        /// info path, and IsAutoDetection is set false so that a resume uses the saved paths
        /// instead of re-detecting.
        /// </summary>
        private void buttonVideo_Click(object sender, EventArgs e)
        {
            ClientMainProForm form = new ClientMainProForm();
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
        /// Turning auto detection back on resets all paths and restarts polling; start and stop
        /// stay disabled until a segment loads again.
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
        /// 初始化界面数据
        /// </summary>
        private void InitializationVideo()
        {
            // The timer is stopped while state is cleared and restarted at the end, so the next
            // tick begins a fresh search from empty paths.
            timer1.Stop();
            infoPath = "";
            videoPath1 = "";
            videoPath2 = "";
            videoPath3 = "";
            videoPath4 = "";
            videoPath5 = "";
            videoPath6 = "";
            videoPath7 = "";

            textBoxIndex.Text = "0";
            labelAllCount.Text = "0";
            pictureBox1.Image = null;
            pictureBox2.Image = null;
            pictureBox3.Image = null;
            pictureBox4.Image = null;
            pictureBox5.Image = null;
            pictureBox6.Image = null;
            pictureBox8.Image = null;
            pictureBoxEffectChart.Image = null;

            numericUpDownVideo1.Value = 0;
            numericUpDownVideo2.Value = 0;
            numericUpDownVideo3.Value = 0;
            numericUpDownVideo4.Value = 0;
            numericUpDownVideo5.Value = 0;
            numericUpDownVideo6.Value = 0;
            numericUpDownVideo7.Value = 0;

            textBoxVideo1.Text = "";
            textBoxVideo2.Text = "";
            textBoxVideo3.Text = "";
            textBoxVideo4.Text = "";
            textBoxVideo5.Text = "";
            textBoxVideo6.Text = "";
            textBoxVideo7.Text = "";

            // Setting these values raises the sliders' ValueChanged handlers, which recompute the
            // range bar and the time labels.
            trackBarStart.Value = trackBarStart.Minimum;
            trackBarEnd.Value = trackBarEnd.Maximum;
            progressBar2.Value = progressBar2.Maximum;
            progressBarOut.Value = 0;

            buttonDelete.Visible = false;

            timer1.Start();
        }

        /// <summary>
        /// Lets the user pick an unencrypted .pts file as the template for the current segment and
        /// previews with it; it is available only when the segment-template entry is selected.
        /// </summary>
        private void buttonTemplate_Click(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");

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
        /// 清空数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Clearing is refused while a load or run has the start button disabled, unless no
            // segments were found.
            if (!buttonStart.Enabled && !isDateNull)
            {
                MessageBox.Show("数据处理中，请停止操作后在进行清空操作！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // All seven camera paths plus the info path are handed to DeleteOptionForm; after it
            // reports a save, the form is reset as if the camera had been unplugged.
            if (photoArrayPaths.Count == 7)
            {
                ArrayList pathArray = new ArrayList();
                pathArray.Add(photoArrayPaths[0]);
                pathArray.Add(photoArrayPaths[1]);
                pathArray.Add(photoArrayPaths[2]);
                pathArray.Add(photoArrayPaths[3]);
                pathArray.Add(photoArrayPaths[4]);
                pathArray.Add(photoArrayPaths[5]);
                pathArray.Add(photoArrayPaths[6]);
                pathArray.Add(infoPath);

                DeleteOptionForm frm = new DeleteOptionForm(pathArray);
                frm.ShowDialog();
                if (frm.isSave)
                {
                    setVideoOperate(false, false);
                    InitializationVideo();
                }
            }
            else
            {
                MessageBox.Show("识别相机数据不全！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 关闭窗体确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormVideoMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling here keeps the window open; only a Yes lets FormVideoMain_FormClosed run
            // its cleanup.
            DialogResult dr = MessageBox.Show("确认退出程序吗?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only digit keys from both rows and Backspace reach the bit-rate box; pasted text is not
        /// filtered, so buttonStart_Click still parses the value.
        /// </summary>
        private void cmbBitRate_KeyDown(object sender, KeyEventArgs e)
        {
            //禁止非数字键
            if ((e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                     && (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                     && e.KeyCode != Keys.Back)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// 设置模板
        /// </summary>
        public bool setTemplate(bool b = true, int index = 0)
        {
            // The change handler is detached while the data source and index are replaced, so
            // rebinding does not start a preview, and it is reattached before returning. Returns
            // false only when the template file could not be read.
            comboboxTemplate.SelectedIndexChanged -= comboboxTemplate_SelectedIndexChanged;

            IList<PanoramaTemplate> plist = FindAllTemplate();

            if (plist != null)
            {
                if (b && comboBoxModel.Text != "高速拼接")
                {
                    // The extra entry with an empty file name stands for segment templates;
                    // comboboxTemplate_SelectedIndexChanged and buttonStart_Click recognise it by
                    // that empty value.
                    plist.Add(new PanoramaTemplate() { PanoramaTemplateName = "分段模版", PanoramaTemplateFileName = "" });
                }

                // An index beyond the list falls back to 0; for the segment entry, TempPath ends
                // at the VideoTemplate folder itself.
                TempPath = infoPath + "\\VideoTemplate\\" + plist[index < plist.Count ? index : 0].PanoramaTemplateFileName;
                isEncrypt = true;

                comboboxTemplate.DataSource = plist;
                comboboxTemplate.DisplayMember = "PanoramaTemplateName";
                comboboxTemplate.ValueMember = "PanoramaTemplateFileName";

                if (index >= plist.Count)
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
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取模板
        /// </summary>
        /// <returns></returns>
        private IList<PanoramaTemplate> FindAllTemplate()
        {
            // Each line of VideoTemplate.txt is "id,name,file". Any line that fails to split or
            // convert aborts the whole read with a message and returns null.
            try
            {
                IList<PanoramaTemplate> templateList = new List<PanoramaTemplate>();

                string path = infoPath + "\\VideoTemplate.txt";

                IList<string> lines = CommonOperation.GetInfoText(path);

                foreach (var line in lines)
                {
                    string[] strs = line.Split(',');

                    PanoramaTemplate model = new PanoramaTemplate();

                    model.PanoramaTemplateId = Convert.ToInt64(strs[0]);
                    model.PanoramaTemplateName = strs[1];
                    model.PanoramaTemplateFileName = strs[2];

                    templateList.Add(model);
                }

                return templateList;
            }
            catch (Exception)
            {
                MessageBox.Show("加载相机模板时出错！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// 获取指定的拼合视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboboxTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty value means segment-template mode: the import button appears and adjustment
            // is disabled. A real template rebuilds TempPath under VideoTemplate, marks it
            // encrypted and requests a new preview.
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

                // Passes DoWorkAsync a loop that sleeps in 100 ms steps until the preview
                // control's loading icon is cleared; the completion callback is empty.
                DoWorkAsync((o) => { while (pictureBoxEffectChart.LoadingIco) { Thread.Sleep(100); } return 0; }, 100
                    , (r) =>
                    {
                    });

                isEncrypt = true;
                stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
            }
        }

        /// <summary>
        /// 获取已拼合段数
        /// </summary>
        /// <param name="outPath"></param>
        /// <returns></returns>
        private int GetStitchFrame(string outPath)
        {
            // Counts the frames already written to the backup folder. One mp4 counts as a whole.
            // With several, a videolist.txt decides: only files named in it count, and the others
            // are deleted, as is the list afterwards. Without a list, every file counts.
            string[] videos = Directory.GetFiles(outPath, "*.mp4", SearchOption.TopDirectoryOnly);

            if (videos.Length == 0)
            {
                return 0;
            }
            else if (videos.Length == 1)
            {
                double count = OpencvOperation.GetVideoFrameCount(videos[0]);
                return Convert.ToInt32(count);
            }
            else
            {
                string videoListPath = outPath + "\\videolist.txt";
                if (File.Exists(videoListPath))
                {
                    string allVideoText = File.ReadAllText(videoListPath);

                    int frame = 0;
                    foreach (var video in videos)
                    {
                        // The list is searched with backslashes doubled, so C:\out\a.mp4 is looked
                        // for as C:\\out\\a.mp4.
                        string escapedPath = video.Replace("\\", "\\\\");
                        if (allVideoText.Contains(escapedPath))
                        {
                            double count = OpencvOperation.GetVideoFrameCount(video);
                            frame += Convert.ToInt32(count);
                        }
                        else
                        {
                            File.Delete(video);
                        }
                    }
                    File.Delete(videoListPath);
                    return frame;
                }
                else
                {
                    int frame = 0;
                    foreach (var video in videos)
                    {
                        double count = OpencvOperation.GetVideoFrameCount(video);
                        frame += Convert.ToInt32(count);
                    }
                    return frame;
                }
            }
        }

        /// <summary>
        /// 音频同步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSync_Click(object sender, EventArgs e)
        {
            // Delegates to stitchOper.WavSyn; nothing in this handler updates the form directly.
            stitchOper.WavSyn();
        }

        /// <summary>
        /// 模板调节
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTempAdjust_Click(object sender, EventArgs e)
        {
            // Adjustment starts from Temp\Project.pts, which exists only after a successful
            // preview. On OK the adjusted Project2.pts becomes the unencrypted template, and the
            // preview is rebuilt from it.
            if (!string.IsNullOrEmpty(LocalTempPath))
            {
                string path = Application.StartupPath + "\\Temp\\Project2.pts";

                FormTempAdjust frm = new FormTempAdjust(LocalTempPath, path, StitchType.PTGUI);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    TempPath = path;
                    isEncrypt = false;

                    pictureBoxEffectChart.ImageDispose();

                    pictureBoxEffectChart.LoadingIco = true;
                    stitchOper.ShowStitchImage(TempPath, isEncrypt, false);
                }
            }
        }

        /// <summary>
        /// 分段模板列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTempList_Click(object sender, EventArgs e)
        {
            TempListForm frm = new TempListForm();
            frm.ShowDialog();
        }

        /// <summary>
        /// 切换拼合模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches the stitch type and deletes the previous mode's temp output before
            // re-previewing. The third mode drops templating and fixed rate and uses the four
            // smaller resolutions; the other modes restore the segment entry, the seven
            // resolutions and the template buttons.
            pictureBoxEffectChart.LoadingIco = true;

            StitchType stitchType = comboBoxModel.Text == "PTGUI" ? StitchType.PTGUI : StitchType.CUDA;

            SetStitchType(out stitchType);

            stitchOper.SetStitchType(stitchType);

            DoWorkAsync((o) => { while (pictureBoxEffectChart.LoadingIco) { Thread.Sleep(100); } return 0; }, 100
                    , (r) =>
                    {
                    });

            DeletePreTempFile();

            if (stitchType == StitchType.PANO2VR)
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
                BindCmdResolution(true);

                // When the fifth entry (index 4) is selected, adjustment stays disabled while the
                // segment template tools remain available.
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

        /// <summary>
        /// 设置预览视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarPreview_MouseUp(object sender, MouseEventArgs e)
        {
            // The preview slider and fill button are disabled until the reload finishes;
            // stitchOper_ShowStitchImgEvent re-enables the slider, and setVideoOperate re-enables
            // fill.
            isPreviewMouseUp = true;
            trackBarPreview.Enabled = false;
            btnFill.Enabled = false;
            showVideo(trackBarPreview.Value);
        }

        /// <summary>
        /// Keeps the preview marker between start and end, and moves the red line along the 625 px
        /// scale; for example, value 500 of 1000 puts it at x = 363.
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

            lblPreview.Location = new Point(51 + (trackBarPreview.Value * 625) / trackBarPreview.Maximum, lblPreview.Location.Y);
            lblPreviewTime.Text = GetVideoTimeLength(trackBarPreview.Value - maxSyncFrame);

        }

        /// <summary>
        /// 添加至分段模板统计
        /// </summary>
        private void buttonUseTemp_Click(object sender, EventArgs e)
        {
            // In segment-template mode the current TempPath (imported or adjusted file) is
            // recorded; otherwise it is the last previewed Project.pts.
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
        /// Records a template for the current preview frame. Frames before maxSyncFrame are stored
        /// at frame 1. Otherwise, the first entry is preceded by a frame-1 copy named
        /// Project_1.pts. The template is copied to Project_&lt;frame&gt;.pts, and frame 900 gives
        /// "00:00:30".
        /// </summary>
        private void AddStitchTemp(string path, string copyPath)
        {
            int frameIndex = trackBarPreview.Value;

            if (frameIndex < maxSyncFrame)
            {
                frameIndex = 1;
            }
            else if (TempInfo.tempList.Count == 0)
            {
                string targetpath = TempDirPath + "\\Project_1.pts";
                if (!Directory.Exists(TempDirPath))
                {
                    Directory.CreateDirectory(TempDirPath);
                }
                File.Copy(LocalTempPath, targetpath, true);

                TempInfoEntity entity = new TempInfoEntity();
                entity.TempPath = targetpath;
                entity.LocalTempPath = targetpath;
                entity.Frame = 1;
                entity.TimePoint = "00:00:00";
                TempInfo.tempList.Add(entity);
            }

            int sec = frameIndex / 30;
            System.TimeSpan ts = new System.TimeSpan(0, 0, sec);
            string timePoint = string.Format("{0}:{1}:{2}", ts.Hours.ToString().PadLeft(2, '0'), ts.Minutes.ToString().PadLeft(2, '0'), ts.Seconds.ToString().PadLeft(2, '0'));


            if (!Directory.Exists(TempDirPath))
            {
                Directory.CreateDirectory(TempDirPath);
            }
            var tempCopyPath = TempDirPath + "\\Project_" + frameIndex + ".pts";
            File.Copy(copyPath, tempCopyPath, true);


            var tempInfoEntity = TempInfo.tempList.Where(l => l.Frame == frameIndex).FirstOrDefault();

            // An existing entry for the same frame keeps its LocalTempPath, whose file was just
            // overwritten, and only has TempPath replaced.
            if (tempInfoEntity == null)
            {
                TempInfo.tempList.Add(new TempInfoEntity() { TempPath = path, LocalTempPath = tempCopyPath, Frame = frameIndex, TimePoint = timePoint });
            }
            else
            {
                tempInfoEntity.TempPath = path;
            }

        }

        /// <summary>
        /// Stores the fill settings from FillForm and refreshes the preview: with fill on, it
        /// renders the fill preview from Project.jpg; otherwise it shows Project.jpg unchanged.
        /// </summary>
        private void fillForm_ApplyFillEvent(bool isFill, string imgPath, int height, bool isApplyAll)
        {
            this.isFill = isFill;

            fillPath = imgPath;

            fillProportion = Convert.ToDecimal(height) / 380;

            isApplyAllVideo = isApplyAll;

            string sourceImg = System.Windows.Forms.Application.StartupPath + "\\Temp\\Project.jpg";

            pictureBoxEffectChart.ImageDispose();

            if (isFill)
            {
                pictureBoxEffectChart.LoadingIco = true;

                stitchOper.StitchFillPreview(sourceImg, fillProportion, fillPath);
            }
            else
            {
                pictureBoxEffectChart.ImagePath = sourceImg;
            }
        }

        private void btnFill_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current settings; applying them calls
            // fillForm_ApplyFillEvent.
            FillForm frm = new FillForm(fillPath, fillProportion, isApplyAllVideo);
            
            frm.ApplyFillEvent += fillForm_ApplyFillEvent;

            frm.ShowDialog();
        }

        /// <summary>
        /// 初始化识别相机盘
        /// </summary>
        /// <returns></returns>
        private bool IdentifyCamera()
        {
            // Used on resume in auto mode. The first pass stops at the first drive holding
            // CameraVersion.txt and loads the serial and identifiers. The second pass matches the
            // remaining drives. The copy-route models then fall back to WpdCommon. Returns true
            // only when the info path and all seven camera paths are filled.
            DriveInfo[] driveArr = DriveInfo.GetDrives();

            if (driveArr != null && driveArr.Length > 0)
            {
                foreach (DriveInfo drive in driveArr)
                {
                    if (drive.DriveType.ToString() == "Removable" || drive.DriveType.ToString() == "CDRom")
                    {
                        string diskPath = drive.Name;//磁盘路径

                        //寻找信息盘
                        if (File.Exists(diskPath + @"\CameraVersion.txt"))
                        {
                            if (infoPath == "")
                            {
                                infoPath = diskPath + @"\";

                                string verPath = diskPath + @"\CameraVersion.txt";
                                IList<string> verArray = CommonOperation.GetInfoText(verPath);
                                sn = verArray[0];

                                sdHashTable = new Hashtable();
                                sdHashTable.Add("sd1", verArray[1]);
                                sdHashTable.Add("sd2", verArray[2]);
                                sdHashTable.Add("sd3", verArray[3]);
                                sdHashTable.Add("sd4", verArray[4]);
                                sdHashTable.Add("sd5", verArray[5]);
                                sdHashTable.Add("sd6", verArray[6]);
                                sdHashTable.Add("sd7", verArray[7]);
                            }
                            break;
                        }
                    }
                }
            }

            //获取其他盘数据
            if (driveArr != null && driveArr.Length > 0)
            {
                foreach (DriveInfo drive in driveArr)
                {
                    if (drive.DriveType.ToString() == "Removable" || drive.DriveType.ToString() == "CDRom")
                    {
                        string diskPath = drive.Name;//磁盘路径
                        if (sdHashTable["sd1"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd1"].ToString())
                        {
                            if (videoPath1 == "")
                            {
                                videoPath1 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd2"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd2"].ToString())
                        {
                            if (videoPath2 == "")
                            {
                                videoPath2 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd3"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd3"].ToString())
                        {
                            if (videoPath3 == "")
                            {
                                videoPath3 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd4"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd4"].ToString())
                        {
                            if (videoPath4 == "")
                            {
                                videoPath4 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd5"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd5"].ToString())
                        {
                            if (videoPath5 == "")
                            {
                                videoPath5 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd6"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd6"].ToString())
                        {
                            if (videoPath6 == "")
                            {
                                videoPath6 = diskPath;
                            }
                        }
                        else if (sdHashTable["sd7"] != null && CommonOperation.GetWifiMac(diskPath) == sdHashTable["sd7"].ToString())
                        {
                            if (videoPath7 == "")
                            {
                                videoPath7 = diskPath;
                            }
                        }
                    }
                }
            }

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
                    if (sdHashTable["sd7"] != null && videoPath7 == "")
                    {
                        videoPath7 = WpdCommon.CheckPhoto(sdHashTable["sd7"].ToString());
                    }
                }
            }


            if (infoPath != "" && videoPath1 != "" && videoPath2 != "" && videoPath3 != "" && videoPath4 != "" && videoPath5 != "" && videoPath6 != "" && videoPath7 != "")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取视频时长
        /// </summary>
        /// <param name="frameCount"></param>
        /// <returns></returns>
        private string GetVideoTimeLength(int frameCount)
        {
            // Assumes 30 frames per second; for example, 5430 frames gives 181 s, shown as
            // "00:03:01". Zero or negative counts, such as a position before maxSyncFrame, show
            // "00:00:00".
            string timeLength = "00:00:00";
            if (frameCount > 0)
            {
                int sec = frameCount / 30;
                System.TimeSpan ts = new System.TimeSpan(0, 0, sec);
                timeLength = ts.Hours.ToString().PadLeft(2, '0') + ":" + ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
            }
            return timeLength;
        }

        private void buttonVideo7_Click(object sender, EventArgs e)
        {
            // Camera 7 uses labelVideo8 and slot 6, matching the other mapping of the seventh
            // camera onto the *8 controls.
            RefreshVideo(labelVideo8, 6, Convert.ToInt32(numericUpDownVideo7.Value));
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns timer1, before the base form releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order of comboBoxModel's items matters to SetStitchType. The
        /// auto-detection box starts checked, timer1 ticks every 2000 ms, and the sliders start at
        /// a placeholder maximum of 1000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVideoProMain));
            this.groupBoxVideo1 = new GroupBox();
            this.labelVideo1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.groupBoxVideo2 = new GroupBox();
            this.labelVideo2 = new Label();
            this.pictureBox2 = new PictureBox();
            this.groupBoxVideo4 = new GroupBox();
            this.labelVideo4 = new Label();
            this.pictureBox4 = new PictureBox();
            this.groupBoxVideo3 = new GroupBox();
            this.labelVideo3 = new Label();
            this.pictureBox3 = new PictureBox();
            this.groupBoxVideo6 = new GroupBox();
            this.labelVideo6 = new Label();
            this.pictureBox6 = new PictureBox();
            this.groupBoxVideo5 = new GroupBox();
            this.labelVideo5 = new Label();
            this.pictureBox5 = new PictureBox();
            this.groupBox7 = new GroupBox();
            this.pictureBoxEffectChart = new PictureControl();
            this.groupBoxSet = new GroupBox();
            this.buttonUseTemp = new Button();
            this.comboBoxModel = new ComboBox();
            this.cmbCode = new ComboBox();
            this.label10 = new Label();
            this.btnTempList = new Button();
            this.lblCode = new Label();
            this.btnTempAdjust = new Button();
            this.labelPro = new Label();
            this.cmbBitRate = new ComboBox();
            this.cmbResolution = new ComboBox();
            this.progressBarOut = new ProgressBar();
            this.buttonTemplate = new Button();
            this.label9 = new Label();
            this.label20 = new Label();
            this.comboboxTemplate = new ComboBox();
            this.label15 = new Label();
            this.groupBox12 = new GroupBox();
            this.lblEndTime = new Label();
            this.lblPreviewTime = new Label();
            this.lblStarTime = new Label();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.lblPreview = new Label();
            this.progressBar2 = new ProgressBar();
            this.progressBar1 = new ProgressBar();
            this.trackBarPreview = new TrackBar();
            this.pictureBox7 = new PictureBox();
            this.trackBarEnd = new TrackBar();
            this.trackBarStart = new TrackBar();
            this.label19 = new Label();
            this.buttonOutPath = new Button();
            this.textBoxOutPath = new TextBox();
            this.label18 = new Label();
            this.label16 = new Label();
            this.groupBoxSyn = new GroupBox();
            this.numericUpDownVideo7 = new NumericUpDown();
            this.textBoxVideo7 = new TextBox();
            this.buttonVideo7 = new Button();
            this.label14 = new Label();
            this.numericUpDownVideo6 = new NumericUpDown();
            this.textBoxVideo6 = new TextBox();
            this.buttonVideo6 = new Button();
            this.label7 = new Label();
            this.numericUpDownVideo5 = new NumericUpDown();
            this.textBoxVideo5 = new TextBox();
            this.buttonSync = new Button();
            this.buttonVideo5 = new Button();
            this.label6 = new Label();
            this.numericUpDownVideo4 = new NumericUpDown();
            this.textBoxVideo4 = new TextBox();
            this.buttonVideo4 = new Button();
            this.label5 = new Label();
            this.numericUpDownVideo3 = new NumericUpDown();
            this.textBoxVideo3 = new TextBox();
            this.buttonVideo3 = new Button();
            this.label4 = new Label();
            this.numericUpDownVideo2 = new NumericUpDown();
            this.textBoxVideo2 = new TextBox();
            this.buttonVideo2 = new Button();
            this.label3 = new Label();
            this.numericUpDownVideo1 = new NumericUpDown();
            this.textBoxVideo1 = new TextBox();
            this.buttonVideo1 = new Button();
            this.label2 = new Label();
            this.label1 = new Label();
            this.workLab = new Label();
            this.buttonStop = new Button();
            this.buttonStart = new Button();
            this.textBoxIndex = new TextBox();
            this.groupBoxVideo = new GroupBox();
            this.labelAllCount = new Label();
            this.buttonGo = new Button();
            this.buttonEnd = new Button();
            this.label8 = new Label();
            this.buttonNext = new Button();
            this.buttonLast = new Button();
            this.buttonFirst = new Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.checkBoxVideo = new CheckBox();
            this.buttonVideo = new Button();
            this.buttonDelete = new Button();
            this.chbShutdown = new CheckBox();
            this.btnFill = new Button();
            this.groupBoxVideo7 = new GroupBox();
            this.labelVideo8 = new Label();
            this.pictureBox8 = new PictureBox();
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
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo1)).BeginInit();
            this.groupBoxVideo.SuspendLayout();
            this.groupBoxVideo7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxVideo1
            // 
            this.groupBoxVideo1.Controls.Add(this.labelVideo1);
            this.groupBoxVideo1.Controls.Add(this.pictureBox1);
            this.groupBoxVideo1.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo1.ForeColor = Color.White;
            this.groupBoxVideo1.Location = new Point(8, 7);
            this.groupBoxVideo1.Name = "groupBoxVideo1";
            this.groupBoxVideo1.Size = new Size(246, 199);
            this.groupBoxVideo1.TabIndex = 0;
            this.groupBoxVideo1.TabStop = false;
            this.groupBoxVideo1.Text = "视频1";
            // 
            // labelVideo1
            // 
            this.labelVideo1.BackColor = Color.Transparent;
            this.labelVideo1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo1.Image = Properties.Resources.smallLoad;
            this.labelVideo1.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo1.Location = new Point(105, 83);
            this.labelVideo1.Name = "labelVideo1";
            this.labelVideo1.Size = new Size(36, 36);
            this.labelVideo1.TabIndex = 67;
            this.labelVideo1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Black;
            this.pictureBox1.Location = new Point(5, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(236, 177);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // groupBoxVideo2
            // 
            this.groupBoxVideo2.Controls.Add(this.labelVideo2);
            this.groupBoxVideo2.Controls.Add(this.pictureBox2);
            this.groupBoxVideo2.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo2.ForeColor = Color.White;
            this.groupBoxVideo2.Location = new Point(264, 7);
            this.groupBoxVideo2.Name = "groupBoxVideo2";
            this.groupBoxVideo2.Size = new Size(246, 199);
            this.groupBoxVideo2.TabIndex = 14;
            this.groupBoxVideo2.TabStop = false;
            this.groupBoxVideo2.Text = "视频2";
            // 
            // labelVideo2
            // 
            this.labelVideo2.BackColor = Color.Transparent;
            this.labelVideo2.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo2.Image = Properties.Resources.smallLoad;
            this.labelVideo2.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo2.Location = new Point(103, 82);
            this.labelVideo2.Name = "labelVideo2";
            this.labelVideo2.Size = new Size(36, 36);
            this.labelVideo2.TabIndex = 68;
            this.labelVideo2.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = Color.Black;
            this.pictureBox2.Location = new Point(5, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(236, 177);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // groupBoxVideo4
            // 
            this.groupBoxVideo4.Controls.Add(this.labelVideo4);
            this.groupBoxVideo4.Controls.Add(this.pictureBox4);
            this.groupBoxVideo4.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo4.ForeColor = Color.White;
            this.groupBoxVideo4.Location = new Point(264, 212);
            this.groupBoxVideo4.Name = "groupBoxVideo4";
            this.groupBoxVideo4.Size = new Size(246, 199);
            this.groupBoxVideo4.TabIndex = 16;
            this.groupBoxVideo4.TabStop = false;
            this.groupBoxVideo4.Text = "视频4";
            // 
            // labelVideo4
            // 
            this.labelVideo4.BackColor = Color.Transparent;
            this.labelVideo4.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo4.Image = Properties.Resources.smallLoad;
            this.labelVideo4.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo4.Location = new Point(103, 84);
            this.labelVideo4.Name = "labelVideo4";
            this.labelVideo4.Size = new Size(36, 36);
            this.labelVideo4.TabIndex = 70;
            this.labelVideo4.Visible = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = Color.Black;
            this.pictureBox4.Location = new Point(5, 15);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(236, 177);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 0;
            this.pictureBox4.TabStop = false;
            // 
            // groupBoxVideo3
            // 
            this.groupBoxVideo3.Controls.Add(this.labelVideo3);
            this.groupBoxVideo3.Controls.Add(this.pictureBox3);
            this.groupBoxVideo3.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo3.ForeColor = Color.White;
            this.groupBoxVideo3.Location = new Point(8, 212);
            this.groupBoxVideo3.Name = "groupBoxVideo3";
            this.groupBoxVideo3.Size = new Size(246, 199);
            this.groupBoxVideo3.TabIndex = 15;
            this.groupBoxVideo3.TabStop = false;
            this.groupBoxVideo3.Text = "视频3";
            // 
            // labelVideo3
            // 
            this.labelVideo3.BackColor = Color.Transparent;
            this.labelVideo3.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo3.Image = Properties.Resources.smallLoad;
            this.labelVideo3.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo3.Location = new Point(105, 83);
            this.labelVideo3.Name = "labelVideo3";
            this.labelVideo3.Size = new Size(36, 36);
            this.labelVideo3.TabIndex = 69;
            this.labelVideo3.Visible = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = Color.Black;
            this.pictureBox3.Location = new Point(4, 15);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(236, 177);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // groupBoxVideo6
            // 
            this.groupBoxVideo6.Controls.Add(this.labelVideo6);
            this.groupBoxVideo6.Controls.Add(this.pictureBox6);
            this.groupBoxVideo6.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo6.ForeColor = Color.White;
            this.groupBoxVideo6.Location = new Point(264, 417);
            this.groupBoxVideo6.Name = "groupBoxVideo6";
            this.groupBoxVideo6.Size = new Size(246, 199);
            this.groupBoxVideo6.TabIndex = 18;
            this.groupBoxVideo6.TabStop = false;
            this.groupBoxVideo6.Text = "视频6";
            // 
            // labelVideo6
            // 
            this.labelVideo6.BackColor = Color.Transparent;
            this.labelVideo6.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo6.Image = Properties.Resources.smallLoad;
            this.labelVideo6.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo6.Location = new Point(103, 85);
            this.labelVideo6.Name = "labelVideo6";
            this.labelVideo6.Size = new Size(36, 36);
            this.labelVideo6.TabIndex = 72;
            this.labelVideo6.Visible = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = Color.Black;
            this.pictureBox6.Location = new Point(4, 15);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new Size(236, 177);
            this.pictureBox6.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox6.TabIndex = 0;
            this.pictureBox6.TabStop = false;
            // 
            // groupBoxVideo5
            // 
            this.groupBoxVideo5.Controls.Add(this.labelVideo5);
            this.groupBoxVideo5.Controls.Add(this.pictureBox5);
            this.groupBoxVideo5.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo5.ForeColor = Color.White;
            this.groupBoxVideo5.Location = new Point(8, 417);
            this.groupBoxVideo5.Name = "groupBoxVideo5";
            this.groupBoxVideo5.Size = new Size(246, 199);
            this.groupBoxVideo5.TabIndex = 17;
            this.groupBoxVideo5.TabStop = false;
            this.groupBoxVideo5.Text = "视频5";
            // 
            // labelVideo5
            // 
            this.labelVideo5.BackColor = Color.Transparent;
            this.labelVideo5.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo5.Image = Properties.Resources.smallLoad;
            this.labelVideo5.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo5.Location = new Point(105, 83);
            this.labelVideo5.Name = "labelVideo5";
            this.labelVideo5.Size = new Size(36, 36);
            this.labelVideo5.TabIndex = 71;
            this.labelVideo5.Visible = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = Color.Black;
            this.pictureBox5.Location = new Point(4, 15);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(236, 177);
            this.pictureBox5.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 0;
            this.pictureBox5.TabStop = false;
            // 
            // groupBox7
            // 
            this.groupBox7.BackColor = Color.Transparent;
            this.groupBox7.Controls.Add(this.pictureBoxEffectChart);
            this.groupBox7.FlatStyle = FlatStyle.Popup;
            this.groupBox7.ForeColor = Color.White;
            this.groupBox7.Location = new Point(519, 7);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(982, 501);
            this.groupBox7.TabIndex = 19;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "效果图";
            // 
            // pictureBoxEffectChart
            // 
            this.pictureBoxEffectChart.Image = null;
            this.pictureBoxEffectChart.ImagePath = null;
            this.pictureBoxEffectChart.LoadingIco = false;
            this.pictureBoxEffectChart.Location = new Point(3, 11);
            this.pictureBoxEffectChart.Name = "pictureBoxEffectChart";
            this.pictureBoxEffectChart.Size = new Size(976, 488);
            this.pictureBoxEffectChart.TabIndex = 0;
            // 
            // groupBoxSet
            // 
            this.groupBoxSet.Controls.Add(this.buttonUseTemp);
            this.groupBoxSet.Controls.Add(this.comboBoxModel);
            this.groupBoxSet.Controls.Add(this.cmbCode);
            this.groupBoxSet.Controls.Add(this.label10);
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
            this.groupBoxSet.FlatStyle = FlatStyle.Popup;
            this.groupBoxSet.ForeColor = Color.White;
            this.groupBoxSet.Location = new Point(743, 514);
            this.groupBoxSet.Name = "groupBoxSet";
            this.groupBoxSet.Size = new Size(758, 271);
            this.groupBoxSet.TabIndex = 42;
            this.groupBoxSet.TabStop = false;
            this.groupBoxSet.Text = "输出设置";
            // 
            // buttonUseTemp
            // 
            this.buttonUseTemp.BackgroundImageLayout = ImageLayout.Center;
            this.buttonUseTemp.ForeColor = Color.Black;
            this.buttonUseTemp.Location = new Point(258, 154);
            this.buttonUseTemp.Name = "buttonUseTemp";
            this.buttonUseTemp.Size = new Size(104, 23);
            this.buttonUseTemp.TabIndex = 78;
            this.buttonUseTemp.Text = "添加到分段模板";
            this.buttonUseTemp.UseVisualStyleBackColor = true;
            this.buttonUseTemp.Click += new System.EventHandler(this.buttonUseTemp_Click);
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxModel.Enabled = false;
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Items.AddRange(new object[] {
            "PTGUI",
            "自身",
            "高速拼接"});
            this.comboBoxModel.Location = new Point(70, 155);
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.Size = new Size(103, 20);
            this.comboBoxModel.TabIndex = 74;
            // 
            // cmbCode
            // 
            this.cmbCode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCode.FormattingEnabled = true;
            this.cmbCode.Items.AddRange(new object[] {
            "动态码率",
            "额定码率"});
            this.cmbCode.Location = new Point(371, 183);
            this.cmbCode.Name = "cmbCode";
            this.cmbCode.Size = new Size(103, 20);
            this.cmbCode.TabIndex = 77;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new Point(12, 159);
            this.label10.Name = "label10";
            this.label10.Size = new Size(65, 12);
            this.label10.TabIndex = 73;
            this.label10.Text = "拼合方式：";
            // 
            // btnTempList
            // 
            this.btnTempList.ForeColor = Color.Black;
            this.btnTempList.Location = new Point(366, 154);
            this.btnTempList.Name = "btnTempList";
            this.btnTempList.Size = new Size(97, 23);
            this.btnTempList.TabIndex = 51;
            this.btnTempList.Text = "分段模板列表";
            this.btnTempList.UseVisualStyleBackColor = true;
            this.btnTempList.Click += new System.EventHandler(this.btnTempList_Click);
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new Point(337, 187);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new Size(41, 12);
            this.lblCode.TabIndex = 76;
            this.lblCode.Text = "编码：";
            // 
            // btnTempAdjust
            // 
            this.btnTempAdjust.Enabled = false;
            this.btnTempAdjust.ForeColor = Color.Black;
            this.btnTempAdjust.Location = new Point(179, 154);
            this.btnTempAdjust.Name = "btnTempAdjust";
            this.btnTempAdjust.Size = new Size(75, 23);
            this.btnTempAdjust.TabIndex = 51;
            this.btnTempAdjust.Text = "模板调节";
            this.btnTempAdjust.UseVisualStyleBackColor = true;
            this.btnTempAdjust.Click += new System.EventHandler(this.btnTempAdjust_Click);
            // 
            // labelPro
            // 
            this.labelPro.AutoSize = true;
            this.labelPro.BackColor = SystemColors.ActiveBorder;
            this.labelPro.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labelPro.ForeColor = Color.Black;
            this.labelPro.Location = new Point(310, 243);
            this.labelPro.Name = "labelPro";
            this.labelPro.Size = new Size(40, 12);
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
            this.cmbBitRate.Location = new Point(516, 183);
            this.cmbBitRate.Name = "cmbBitRate";
            this.cmbBitRate.Size = new Size(103, 20);
            this.cmbBitRate.TabIndex = 74;
            this.cmbBitRate.Visible = false;
            this.cmbBitRate.KeyDown += new KeyEventHandler(this.cmbBitRate_KeyDown);
            // 
            // cmbResolution
            // 
            this.cmbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbResolution.FormattingEnabled = true;
            this.cmbResolution.Location = new Point(227, 183);
            this.cmbResolution.Name = "cmbResolution";
            this.cmbResolution.Size = new Size(103, 20);
            this.cmbResolution.TabIndex = 73;
            // 
            // progressBarOut
            // 
            this.progressBarOut.Location = new Point(70, 238);
            this.progressBarOut.Name = "progressBarOut";
            this.progressBarOut.Size = new Size(675, 23);
            this.progressBarOut.TabIndex = 65;
            // 
            // buttonTemplate
            // 
            this.buttonTemplate.BackgroundImageLayout = ImageLayout.Center;
            this.buttonTemplate.ForeColor = Color.Black;
            this.buttonTemplate.Location = new Point(466, 154);
            this.buttonTemplate.Name = "buttonTemplate";
            this.buttonTemplate.Size = new Size(71, 23);
            this.buttonTemplate.TabIndex = 48;
            this.buttonTemplate.Text = "导入模板";
            this.buttonTemplate.UseVisualStyleBackColor = true;
            this.buttonTemplate.Visible = false;
            this.buttonTemplate.Click += new System.EventHandler(this.buttonTemplate_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new Point(620, 187);
            this.label9.Name = "label9";
            this.label9.Size = new Size(29, 12);
            this.label9.TabIndex = 70;
            this.label9.Text = "Kbps";
            this.label9.Visible = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label20.Location = new Point(480, 187);
            this.label20.Name = "label20";
            this.label20.Size = new Size(41, 12);
            this.label20.TabIndex = 68;
            this.label20.Text = "码率：";
            this.label20.Visible = false;
            // 
            // comboboxTemplate
            // 
            this.comboboxTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboboxTemplate.FormattingEnabled = true;
            this.comboboxTemplate.Location = new Point(71, 184);
            this.comboboxTemplate.Name = "comboboxTemplate";
            this.comboboxTemplate.Size = new Size(103, 20);
            this.comboboxTemplate.TabIndex = 67;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label15.Location = new Point(12, 188);
            this.label15.Name = "label15";
            this.label15.Size = new Size(65, 12);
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
            this.groupBox12.FlatStyle = FlatStyle.Popup;
            this.groupBox12.ForeColor = Color.White;
            this.groupBox12.Location = new Point(6, 18);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new Size(746, 130);
            this.groupBox12.TabIndex = 48;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "输出范围";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new Point(686, 106);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new Size(53, 12);
            this.lblEndTime.TabIndex = 52;
            this.lblEndTime.Text = "00:00:00";
            // 
            // lblPreviewTime
            // 
            this.lblPreviewTime.AutoSize = true;
            this.lblPreviewTime.Location = new Point(686, 36);
            this.lblPreviewTime.Name = "lblPreviewTime";
            this.lblPreviewTime.Size = new Size(53, 12);
            this.lblPreviewTime.TabIndex = 52;
            this.lblPreviewTime.Text = "00:00:00";
            // 
            // lblStarTime
            // 
            this.lblStarTime.AutoSize = true;
            this.lblStarTime.Location = new Point(686, 17);
            this.lblStarTime.Name = "lblStarTime";
            this.lblStarTime.Size = new Size(53, 12);
            this.lblStarTime.TabIndex = 52;
            this.lblStarTime.Text = "00:00:00";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(5, 36);
            this.label13.Name = "label13";
            this.label13.Size = new Size(41, 12);
            this.label13.TabIndex = 51;
            this.label13.Text = "预览帧";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(5, 106);
            this.label12.Name = "label12";
            this.label12.Size = new Size(41, 12);
            this.label12.TabIndex = 51;
            this.label12.Text = "结束点";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(5, 18);
            this.label11.Name = "label11";
            this.label11.Size = new Size(41, 12);
            this.label11.TabIndex = 51;
            this.label11.Text = "起始点";
            // 
            // lblPreview
            // 
            this.lblPreview.BackColor = Color.Red;
            this.lblPreview.Location = new Point(51, 47);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new Size(1, 57);
            this.lblPreview.TabIndex = 50;
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new Point(51, 76);
            this.progressBar2.Maximum = 1000;
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new Size(625, 28);
            this.progressBar2.TabIndex = 48;
            this.progressBar2.Value = 1000;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(51, 76);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(625, 28);
            this.progressBar1.TabIndex = 47;
            // 
            // trackBarPreview
            // 
            this.trackBarPreview.AutoSize = false;
            this.trackBarPreview.Location = new Point(40, 32);
            this.trackBarPreview.Maximum = 1000;
            this.trackBarPreview.Name = "trackBarPreview";
            this.trackBarPreview.Size = new Size(647, 20);
            this.trackBarPreview.TabIndex = 50;
            this.trackBarPreview.TickStyle = TickStyle.None;
            this.trackBarPreview.ValueChanged += new System.EventHandler(this.trackBarPreview_ValueChanged);
            this.trackBarPreview.MouseUp += new MouseEventHandler(this.trackBarPreview_MouseUp);
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = Properties.Resources.尺2;
            this.pictureBox7.Location = new Point(51, 51);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new Size(625, 20);
            this.pictureBox7.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox7.TabIndex = 49;
            this.pictureBox7.TabStop = false;
            // 
            // trackBarEnd
            // 
            this.trackBarEnd.AutoSize = false;
            this.trackBarEnd.Location = new Point(41, 94);
            this.trackBarEnd.Maximum = 1000;
            this.trackBarEnd.Name = "trackBarEnd";
            this.trackBarEnd.Size = new Size(646, 24);
            this.trackBarEnd.TabIndex = 48;
            this.trackBarEnd.TickStyle = TickStyle.TopLeft;
            this.trackBarEnd.Value = 1000;
            this.trackBarEnd.ValueChanged += new System.EventHandler(this.trackBarEnd_ValueChanged);
            this.trackBarEnd.MouseUp += new MouseEventHandler(this.trackBarEnd_MouseUp);
            // 
            // trackBarStart
            // 
            this.trackBarStart.AutoSize = false;
            this.trackBarStart.Location = new Point(40, 14);
            this.trackBarStart.Maximum = 1000;
            this.trackBarStart.Name = "trackBarStart";
            this.trackBarStart.Size = new Size(647, 20);
            this.trackBarStart.TabIndex = 45;
            this.trackBarStart.TickStyle = TickStyle.None;
            this.trackBarStart.ValueChanged += new System.EventHandler(this.trackBarStart_ValueChanged);
            this.trackBarStart.MouseUp += new MouseEventHandler(this.trackBarStart_MouseUp);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label19.Location = new Point(11, 243);
            this.label19.Name = "label19";
            this.label19.Size = new Size(65, 12);
            this.label19.TabIndex = 64;
            this.label19.Text = "生成进度：";
            // 
            // buttonOutPath
            // 
            this.buttonOutPath.BackgroundImageLayout = ImageLayout.Center;
            this.buttonOutPath.ForeColor = Color.Black;
            this.buttonOutPath.Location = new Point(705, 208);
            this.buttonOutPath.Name = "buttonOutPath";
            this.buttonOutPath.Size = new Size(40, 23);
            this.buttonOutPath.TabIndex = 44;
            this.buttonOutPath.Text = "浏览";
            this.buttonOutPath.UseVisualStyleBackColor = true;
            this.buttonOutPath.Click += new System.EventHandler(this.buttonOutPath_Click);
            // 
            // textBoxOutPath
            // 
            this.textBoxOutPath.BackColor = SystemColors.ScrollBar;
            this.textBoxOutPath.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxOutPath.Location = new Point(70, 210);
            this.textBoxOutPath.Name = "textBoxOutPath";
            this.textBoxOutPath.Size = new Size(629, 21);
            this.textBoxOutPath.TabIndex = 44;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label18.Location = new Point(11, 214);
            this.label18.Name = "label18";
            this.label18.Size = new Size(65, 12);
            this.label18.TabIndex = 63;
            this.label18.Text = "输出位置：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label16.Location = new Point(180, 188);
            this.label16.Name = "label16";
            this.label16.Size = new Size(53, 12);
            this.label16.TabIndex = 49;
            this.label16.Text = "分辨率：";
            // 
            // groupBoxSyn
            // 
            this.groupBoxSyn.Controls.Add(this.numericUpDownVideo7);
            this.groupBoxSyn.Controls.Add(this.textBoxVideo7);
            this.groupBoxSyn.Controls.Add(this.buttonVideo7);
            this.groupBoxSyn.Controls.Add(this.label14);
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
            this.groupBoxSyn.FlatStyle = FlatStyle.Popup;
            this.groupBoxSyn.ForeColor = Color.White;
            this.groupBoxSyn.Location = new Point(519, 515);
            this.groupBoxSyn.Name = "groupBoxSyn";
            this.groupBoxSyn.Size = new Size(218, 270);
            this.groupBoxSyn.TabIndex = 16;
            this.groupBoxSyn.TabStop = false;
            this.groupBoxSyn.Text = "同步";
            // 
            // numericUpDownVideo7
            // 
            this.numericUpDownVideo7.Location = new Point(48, 202);
            this.numericUpDownVideo7.Name = "numericUpDownVideo7";
            this.numericUpDownVideo7.Size = new Size(65, 21);
            this.numericUpDownVideo7.TabIndex = 48;
            // 
            // textBoxVideo7
            // 
            this.textBoxVideo7.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo7.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo7.Location = new Point(119, 201);
            this.textBoxVideo7.Name = "textBoxVideo7";
            this.textBoxVideo7.ReadOnly = true;
            this.textBoxVideo7.Size = new Size(49, 21);
            this.textBoxVideo7.TabIndex = 45;
            // 
            // buttonVideo7
            // 
            this.buttonVideo7.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo7.ForeColor = Color.Black;
            this.buttonVideo7.Location = new Point(172, 200);
            this.buttonVideo7.Name = "buttonVideo7";
            this.buttonVideo7.Size = new Size(40, 23);
            this.buttonVideo7.TabIndex = 46;
            this.buttonVideo7.Text = "调整";
            this.buttonVideo7.UseVisualStyleBackColor = true;
            this.buttonVideo7.Click += new System.EventHandler(this.buttonVideo7_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = Color.Transparent;
            this.label14.ForeColor = Color.White;
            this.label14.Location = new Point(6, 206);
            this.label14.Name = "label14";
            this.label14.Size = new Size(47, 12);
            this.label14.TabIndex = 47;
            this.label14.Text = "视频7：";
            // 
            // numericUpDownVideo6
            // 
            this.numericUpDownVideo6.Location = new Point(48, 175);
            this.numericUpDownVideo6.Name = "numericUpDownVideo6";
            this.numericUpDownVideo6.Size = new Size(65, 21);
            this.numericUpDownVideo6.TabIndex = 41;
            // 
            // textBoxVideo6
            // 
            this.textBoxVideo6.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo6.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo6.Location = new Point(119, 174);
            this.textBoxVideo6.Name = "textBoxVideo6";
            this.textBoxVideo6.ReadOnly = true;
            this.textBoxVideo6.Size = new Size(49, 21);
            this.textBoxVideo6.TabIndex = 38;
            // 
            // buttonVideo6
            // 
            this.buttonVideo6.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo6.ForeColor = Color.Black;
            this.buttonVideo6.Location = new Point(172, 173);
            this.buttonVideo6.Name = "buttonVideo6";
            this.buttonVideo6.Size = new Size(40, 23);
            this.buttonVideo6.TabIndex = 39;
            this.buttonVideo6.Text = "调整";
            this.buttonVideo6.UseVisualStyleBackColor = true;
            this.buttonVideo6.Click += new System.EventHandler(this.buttonVideo6_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.ForeColor = Color.White;
            this.label7.Location = new Point(6, 179);
            this.label7.Name = "label7";
            this.label7.Size = new Size(47, 12);
            this.label7.TabIndex = 40;
            this.label7.Text = "视频6：";
            // 
            // numericUpDownVideo5
            // 
            this.numericUpDownVideo5.Location = new Point(48, 148);
            this.numericUpDownVideo5.Name = "numericUpDownVideo5";
            this.numericUpDownVideo5.Size = new Size(65, 21);
            this.numericUpDownVideo5.TabIndex = 37;
            // 
            // textBoxVideo5
            // 
            this.textBoxVideo5.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo5.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo5.Location = new Point(119, 147);
            this.textBoxVideo5.Name = "textBoxVideo5";
            this.textBoxVideo5.ReadOnly = true;
            this.textBoxVideo5.Size = new Size(49, 21);
            this.textBoxVideo5.TabIndex = 34;
            // 
            // buttonSync
            // 
            this.buttonSync.BackgroundImageLayout = ImageLayout.Center;
            this.buttonSync.ForeColor = Color.Black;
            this.buttonSync.Location = new Point(68, 234);
            this.buttonSync.Name = "buttonSync";
            this.buttonSync.Size = new Size(100, 23);
            this.buttonSync.TabIndex = 44;
            this.buttonSync.Text = "重置同步帧";
            this.buttonSync.UseVisualStyleBackColor = true;
            this.buttonSync.Click += new System.EventHandler(this.buttonSync_Click);
            // 
            // buttonVideo5
            // 
            this.buttonVideo5.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo5.ForeColor = Color.Black;
            this.buttonVideo5.Location = new Point(172, 146);
            this.buttonVideo5.Name = "buttonVideo5";
            this.buttonVideo5.Size = new Size(40, 23);
            this.buttonVideo5.TabIndex = 35;
            this.buttonVideo5.Text = "调整";
            this.buttonVideo5.UseVisualStyleBackColor = true;
            this.buttonVideo5.Click += new System.EventHandler(this.buttonVideo5_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(6, 152);
            this.label6.Name = "label6";
            this.label6.Size = new Size(47, 12);
            this.label6.TabIndex = 36;
            this.label6.Text = "视频5：";
            // 
            // numericUpDownVideo4
            // 
            this.numericUpDownVideo4.Location = new Point(48, 121);
            this.numericUpDownVideo4.Name = "numericUpDownVideo4";
            this.numericUpDownVideo4.Size = new Size(65, 21);
            this.numericUpDownVideo4.TabIndex = 33;
            // 
            // textBoxVideo4
            // 
            this.textBoxVideo4.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo4.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo4.Location = new Point(119, 120);
            this.textBoxVideo4.Name = "textBoxVideo4";
            this.textBoxVideo4.ReadOnly = true;
            this.textBoxVideo4.Size = new Size(49, 21);
            this.textBoxVideo4.TabIndex = 30;
            // 
            // buttonVideo4
            // 
            this.buttonVideo4.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo4.ForeColor = Color.Black;
            this.buttonVideo4.Location = new Point(172, 119);
            this.buttonVideo4.Name = "buttonVideo4";
            this.buttonVideo4.Size = new Size(40, 23);
            this.buttonVideo4.TabIndex = 31;
            this.buttonVideo4.Text = "调整";
            this.buttonVideo4.UseVisualStyleBackColor = true;
            this.buttonVideo4.Click += new System.EventHandler(this.buttonVideo4_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(6, 125);
            this.label5.Name = "label5";
            this.label5.Size = new Size(47, 12);
            this.label5.TabIndex = 32;
            this.label5.Text = "视频4：";
            // 
            // numericUpDownVideo3
            // 
            this.numericUpDownVideo3.Location = new Point(48, 94);
            this.numericUpDownVideo3.Name = "numericUpDownVideo3";
            this.numericUpDownVideo3.Size = new Size(65, 21);
            this.numericUpDownVideo3.TabIndex = 29;
            // 
            // textBoxVideo3
            // 
            this.textBoxVideo3.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo3.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo3.Location = new Point(119, 93);
            this.textBoxVideo3.Name = "textBoxVideo3";
            this.textBoxVideo3.ReadOnly = true;
            this.textBoxVideo3.Size = new Size(49, 21);
            this.textBoxVideo3.TabIndex = 26;
            // 
            // buttonVideo3
            // 
            this.buttonVideo3.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo3.ForeColor = Color.Black;
            this.buttonVideo3.Location = new Point(172, 92);
            this.buttonVideo3.Name = "buttonVideo3";
            this.buttonVideo3.Size = new Size(40, 23);
            this.buttonVideo3.TabIndex = 27;
            this.buttonVideo3.Text = "调整";
            this.buttonVideo3.UseVisualStyleBackColor = true;
            this.buttonVideo3.Click += new System.EventHandler(this.buttonVideo3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(6, 98);
            this.label4.Name = "label4";
            this.label4.Size = new Size(47, 12);
            this.label4.TabIndex = 28;
            this.label4.Text = "视频3：";
            // 
            // numericUpDownVideo2
            // 
            this.numericUpDownVideo2.Location = new Point(48, 67);
            this.numericUpDownVideo2.Name = "numericUpDownVideo2";
            this.numericUpDownVideo2.Size = new Size(65, 21);
            this.numericUpDownVideo2.TabIndex = 25;
            // 
            // textBoxVideo2
            // 
            this.textBoxVideo2.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo2.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo2.Location = new Point(119, 66);
            this.textBoxVideo2.Name = "textBoxVideo2";
            this.textBoxVideo2.ReadOnly = true;
            this.textBoxVideo2.Size = new Size(49, 21);
            this.textBoxVideo2.TabIndex = 22;
            // 
            // buttonVideo2
            // 
            this.buttonVideo2.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo2.ForeColor = Color.Black;
            this.buttonVideo2.Location = new Point(172, 65);
            this.buttonVideo2.Name = "buttonVideo2";
            this.buttonVideo2.Size = new Size(40, 23);
            this.buttonVideo2.TabIndex = 23;
            this.buttonVideo2.Text = "调整";
            this.buttonVideo2.UseVisualStyleBackColor = true;
            this.buttonVideo2.Click += new System.EventHandler(this.buttonVideo2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(6, 71);
            this.label3.Name = "label3";
            this.label3.Size = new Size(47, 12);
            this.label3.TabIndex = 24;
            this.label3.Text = "视频2：";
            // 
            // numericUpDownVideo1
            // 
            this.numericUpDownVideo1.Location = new Point(48, 40);
            this.numericUpDownVideo1.Name = "numericUpDownVideo1";
            this.numericUpDownVideo1.Size = new Size(65, 21);
            this.numericUpDownVideo1.TabIndex = 21;
            // 
            // textBoxVideo1
            // 
            this.textBoxVideo1.BackColor = SystemColors.ScrollBar;
            this.textBoxVideo1.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxVideo1.Location = new Point(119, 39);
            this.textBoxVideo1.Name = "textBoxVideo1";
            this.textBoxVideo1.ReadOnly = true;
            this.textBoxVideo1.Size = new Size(49, 21);
            this.textBoxVideo1.TabIndex = 14;
            // 
            // buttonVideo1
            // 
            this.buttonVideo1.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo1.ForeColor = Color.Black;
            this.buttonVideo1.Location = new Point(172, 38);
            this.buttonVideo1.Name = "buttonVideo1";
            this.buttonVideo1.Size = new Size(40, 23);
            this.buttonVideo1.TabIndex = 14;
            this.buttonVideo1.Text = "调整";
            this.buttonVideo1.UseVisualStyleBackColor = true;
            this.buttonVideo1.Click += new System.EventHandler(this.buttonVideo1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(126, 24);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "帧总数";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(62, 24);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "起始帧";
            // 
            // workLab
            // 
            this.workLab.AutoSize = true;
            this.workLab.BackColor = Color.Transparent;
            this.workLab.ForeColor = Color.White;
            this.workLab.Location = new Point(6, 44);
            this.workLab.Name = "workLab";
            this.workLab.Size = new Size(47, 12);
            this.workLab.TabIndex = 17;
            this.workLab.Text = "视频1：";
            // 
            // buttonStop
            // 
            this.buttonStop.BackgroundImageLayout = ImageLayout.Center;
            this.buttonStop.Enabled = false;
            this.buttonStop.ForeColor = Color.Black;
            this.buttonStop.Location = new Point(1402, 795);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new Size(100, 23);
            this.buttonStop.TabIndex = 45;
            this.buttonStop.Text = "停止";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.BackgroundImageLayout = ImageLayout.Center;
            this.buttonStart.Enabled = false;
            this.buttonStart.ForeColor = Color.Black;
            this.buttonStart.Location = new Point(1294, 795);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new Size(100, 23);
            this.buttonStart.TabIndex = 44;
            this.buttonStart.Text = "开始生成";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // textBoxIndex
            // 
            this.textBoxIndex.BackColor = SystemColors.ScrollBar;
            this.textBoxIndex.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxIndex.Location = new Point(52, 25);
            this.textBoxIndex.Name = "textBoxIndex";
            this.textBoxIndex.Size = new Size(37, 21);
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
            this.groupBoxVideo.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo.ForeColor = Color.White;
            this.groupBoxVideo.Location = new Point(268, 621);
            this.groupBoxVideo.Name = "groupBoxVideo";
            this.groupBoxVideo.Size = new Size(241, 96);
            this.groupBoxVideo.TabIndex = 43;
            this.groupBoxVideo.TabStop = false;
            this.groupBoxVideo.Text = "视频选择";
            // 
            // labelAllCount
            // 
            this.labelAllCount.AutoSize = true;
            this.labelAllCount.Font = new Font("宋体", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labelAllCount.Location = new Point(103, 27);
            this.labelAllCount.Name = "labelAllCount";
            this.labelAllCount.Size = new Size(16, 15);
            this.labelAllCount.TabIndex = 48;
            this.labelAllCount.Text = "0";
            // 
            // buttonGo
            // 
            this.buttonGo.BackgroundImageLayout = ImageLayout.Center;
            this.buttonGo.ForeColor = Color.Black;
            this.buttonGo.Location = new Point(134, 24);
            this.buttonGo.Name = "buttonGo";
            this.buttonGo.Size = new Size(55, 23);
            this.buttonGo.TabIndex = 47;
            this.buttonGo.Text = "跳转";
            this.buttonGo.UseVisualStyleBackColor = true;
            this.buttonGo.Click += new System.EventHandler(this.buttonGo_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.BackgroundImageLayout = ImageLayout.Center;
            this.buttonEnd.ForeColor = Color.Black;
            this.buttonEnd.Location = new Point(122, 58);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new Size(114, 23);
            this.buttonEnd.TabIndex = 46;
            this.buttonEnd.Text = ">>|";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click_1);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new Point(89, 28);
            this.label8.Name = "label8";
            this.label8.Size = new Size(14, 14);
            this.label8.TabIndex = 43;
            this.label8.Text = "/";
            // 
            // buttonNext
            // 
            this.buttonNext.BackgroundImageLayout = ImageLayout.Center;
            this.buttonNext.ForeColor = Color.Black;
            this.buttonNext.Location = new Point(194, 24);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(42, 23);
            this.buttonNext.TabIndex = 45;
            this.buttonNext.Text = ">>";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonLast
            // 
            this.buttonLast.BackgroundImageLayout = ImageLayout.Center;
            this.buttonLast.ForeColor = Color.Black;
            this.buttonLast.Location = new Point(6, 24);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.Size = new Size(42, 23);
            this.buttonLast.TabIndex = 23;
            this.buttonLast.Text = "<<";
            this.buttonLast.UseVisualStyleBackColor = true;
            this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
            // 
            // buttonFirst
            // 
            this.buttonFirst.BackgroundImageLayout = ImageLayout.Center;
            this.buttonFirst.ForeColor = Color.Black;
            this.buttonFirst.Location = new Point(6, 58);
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.Size = new Size(114, 23);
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
            this.checkBoxVideo.CheckState = CheckState.Checked;
            this.checkBoxVideo.ForeColor = Color.White;
            this.checkBoxVideo.Location = new Point(274, 798);
            this.checkBoxVideo.Name = "checkBoxVideo";
            this.checkBoxVideo.Size = new Size(72, 16);
            this.checkBoxVideo.TabIndex = 47;
            this.checkBoxVideo.Text = "自动检测";
            this.checkBoxVideo.UseVisualStyleBackColor = true;
            this.checkBoxVideo.CheckedChanged += new System.EventHandler(this.checkBoxVideo_CheckedChanged);
            // 
            // buttonVideo
            // 
            this.buttonVideo.BackgroundImageLayout = ImageLayout.Center;
            this.buttonVideo.Enabled = false;
            this.buttonVideo.ForeColor = Color.Black;
            this.buttonVideo.Location = new Point(349, 795);
            this.buttonVideo.Name = "buttonVideo";
            this.buttonVideo.Size = new Size(100, 23);
            this.buttonVideo.TabIndex = 44;
            this.buttonVideo.Text = "视频浏览";
            this.buttonVideo.UseVisualStyleBackColor = true;
            this.buttonVideo.Click += new System.EventHandler(this.buttonVideo_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackgroundImageLayout = ImageLayout.Center;
            this.buttonDelete.ForeColor = Color.Black;
            this.buttonDelete.Location = new Point(567, 795);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new Size(100, 23);
            this.buttonDelete.TabIndex = 48;
            this.buttonDelete.Text = "清空数据";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Visible = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // chbShutdown
            // 
            this.chbShutdown.AutoSize = true;
            this.chbShutdown.ForeColor = Color.White;
            this.chbShutdown.Location = new Point(1176, 798);
            this.chbShutdown.Name = "chbShutdown";
            this.chbShutdown.Size = new Size(108, 16);
            this.chbShutdown.TabIndex = 49;
            this.chbShutdown.Text = "完成后自动关机";
            this.chbShutdown.UseVisualStyleBackColor = true;
            // 
            // btnFill
            // 
            this.btnFill.Enabled = false;
            this.btnFill.Location = new Point(458, 795);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new Size(100, 23);
            this.btnFill.TabIndex = 52;
            this.btnFill.Text = "补地设置";
            this.btnFill.UseVisualStyleBackColor = true;
            this.btnFill.Click += new System.EventHandler(this.btnFill_Click);
            // 
            // groupBoxVideo7
            // 
            this.groupBoxVideo7.Controls.Add(this.labelVideo8);
            this.groupBoxVideo7.Controls.Add(this.pictureBox8);
            this.groupBoxVideo7.FlatStyle = FlatStyle.Popup;
            this.groupBoxVideo7.ForeColor = Color.White;
            this.groupBoxVideo7.Location = new Point(10, 621);
            this.groupBoxVideo7.Name = "groupBoxVideo7";
            this.groupBoxVideo7.Size = new Size(246, 199);
            this.groupBoxVideo7.TabIndex = 73;
            this.groupBoxVideo7.TabStop = false;
            this.groupBoxVideo7.Text = "视频7";
            // 
            // labelVideo8
            // 
            this.labelVideo8.BackColor = Color.Transparent;
            this.labelVideo8.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelVideo8.Image = Properties.Resources.smallLoad;
            this.labelVideo8.ImageAlign = ContentAlignment.TopLeft;
            this.labelVideo8.Location = new Point(103, 85);
            this.labelVideo8.Name = "labelVideo8";
            this.labelVideo8.Size = new Size(36, 36);
            this.labelVideo8.TabIndex = 72;
            this.labelVideo8.Visible = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackColor = Color.Black;
            this.pictureBox8.Location = new Point(4, 15);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new Size(236, 177);
            this.pictureBox8.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox8.TabIndex = 0;
            this.pictureBox8.TabStop = false;
            // 
            // FormVideoProMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GrayText;
            this.ClientSize = new Size(1509, 827);
            this.Controls.Add(this.groupBoxVideo7);
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.chbShutdown);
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
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormVideoProMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "示例科技全景视频拼接软件V6.1";
            this.FormClosing += new FormClosingEventHandler(this.FormVideoMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormVideoMain_FormClosed);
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
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideo1)).EndInit();
            this.groupBoxVideo.ResumeLayout(false);
            this.groupBoxVideo.PerformLayout();
            this.groupBoxVideo7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private GroupBox groupBoxVideo1;
        private PictureBox pictureBox1;
        private GroupBox groupBoxVideo2;
        private PictureBox pictureBox2;
        private GroupBox groupBoxVideo4;
        private PictureBox pictureBox4;
        private GroupBox groupBoxVideo3;
        private PictureBox pictureBox3;
        private GroupBox groupBoxVideo6;
        private PictureBox pictureBox6;
        private GroupBox groupBoxVideo5;
        private PictureBox pictureBox5;
        private GroupBox groupBox7;
        private GroupBox groupBoxSyn;
        private Label workLab;
        private NumericUpDown numericUpDownVideo6;
        private TextBox textBoxVideo6;
        private Button buttonVideo6;
        private Label label7;
        private NumericUpDown numericUpDownVideo5;
        private TextBox textBoxVideo5;
        private Button buttonVideo5;
        private Label label6;
        private NumericUpDown numericUpDownVideo4;
        private TextBox textBoxVideo4;
        private Button buttonVideo4;
        private Label label5;
        private NumericUpDown numericUpDownVideo3;
        private TextBox textBoxVideo3;
        private Button buttonVideo3;
        private Label label4;
        private NumericUpDown numericUpDownVideo2;
        private TextBox textBoxVideo2;
        private Button buttonVideo2;
        private Label label3;
        private NumericUpDown numericUpDownVideo1;
        private TextBox textBoxVideo1;
        private Button buttonVideo1;
        private Label label2;
        private Label label1;
        private GroupBox groupBoxSet;
        private TextBox textBoxIndex;
        private GroupBox groupBoxVideo;
        private Button buttonLast;
        private Button buttonFirst;
        private Label label8;
        private Button buttonGo;
        private Button buttonEnd;
        private Button buttonNext;
        private TrackBar trackBarStart;
        private ProgressBar progressBar2;
        private ProgressBar progressBar1;
        private Button buttonOutPath;
        private TextBox textBoxOutPath;
        private Label label18;
        private Label label16;
        private Button buttonStop;
        private Button buttonStart;
        private ProgressBar progressBarOut;
        private Label label19;
        private GroupBox groupBox12;
        private TrackBar trackBarEnd;
        private Label labelVideo1;
        private Label labelVideo2;
        private Label labelVideo4;
        private Label labelVideo6;
        private Label labelVideo5;
        private ComboBox comboboxTemplate;
        private Label label15;
        private Label label20;
        private Label labelVideo3;
        /// <summary>
        /// Drives the drive polling in timer1_Tick; InitializationVideo stops and restarts it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private Label labelAllCount;
        private CheckBox checkBoxVideo;
        private Button buttonVideo;
        private Button buttonTemplate;
        private Label label9;
        private Button buttonDelete;
        private CheckBox chbShutdown;
        private ComboBox cmbResolution;
        private ComboBox cmbBitRate;
        private Button buttonSync;
        private Label labelPro;
        private ComboBox cmbCode;
        private Label lblCode;
        private PictureBox pictureBox7;
        private Button btnTempAdjust;
        private Button btnTempList;
        private ComboBox comboBoxModel;
        private Label label10;
        private TrackBar trackBarPreview;
        private Label lblPreview;
        private Button buttonUseTemp;
        private Label label13;
        private Label label12;
        private Label label11;
        /// <summary>
        /// Shows the stitched preview. The form uses its Image, ImagePath, LoadingIco and
        /// ImageDispose members, and LoadingIco doubles as the wait signal polled in
        /// comboboxTemplate_SelectedIndexChanged.
        /// </summary>
        private PictureControl pictureBoxEffectChart;
        private Button btnFill;
        private Label lblEndTime;
        private Label lblPreviewTime;
        private Label lblStarTime;
        private GroupBox groupBoxVideo7;
        private Label labelVideo8;
        private PictureBox pictureBox8;
        private NumericUpDown numericUpDownVideo7;
        private TextBox textBoxVideo7;
        private Button buttonVideo7;
        private Label label14;
    }
}
