/*
 * Turns a set of synchronized source videos into one panoramic video by running a pipeline of
 * background workers. CreatePanoramaVideo stores the settings and prepares a Backup work folder,
 * then StartWorker launches the stages. In HighSpeed mode, per-video split or copy jobs set seven
 * completion flags in CommonOperation.splitVideo. One worker waits for those flags and stitches
 * the video, another optionally adds the fill image, and a third polls progress. In the other
 * modes, each output frame gets a StitchNNNNNN folder, tracked as a StitchPano in panoList that
 * moves through Split, Template, Stitch and Finish. Finished images are moved into VideoN batches
 * in svList, encoded, joined, and muxed with audio extracted from the first video. The stages
 * coordinate only through shared state: panoList and svList (locked on SyncRoot), the stitchFrame
 * counter, the static CommonOperation flags, and the workers' IsBusy and CancellationPending
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// Each public method is meant to be called from the UI side; all long work runs on
    /// BackgroundWorkers or plain threads and reports back only through the events declared below.
    /// </summary>
    public class StitchVideoProOperation
    {
        /// <summary>
        /// One VideoOperation per source video, in the order AddVideo was called; list position is
        /// the index used by SetCurrentFrame, SingleShowVideo and WavSyn.
        /// </summary>
        List<VideoOperation> videoList;
        /// <summary>
        /// Sized from the "Thread" configuration value; only StitchVideoFrame in Normal mode
        /// submits work to it.
        /// </summary>
        ConcurrentThread threadPool;
        /// <summary>
        /// Its StitchFinishEvent is hooked in the constructor, so results of pooled stitch jobs
        /// come back through stitchOper_StitchFinishEvent.
        /// </summary>
        StitchOperation stitchOper = new StitchOperation();
        /// <summary>
        /// Frame-extraction threads; StopPanoramaVideo aborts any that are still alive, and
        /// SplitVideoFrame reuses the slot at each video's index once seven are stored.
        /// </summary>
        List<Thread> thread_List = new List<Thread>();
        /// <summary>
        /// StitchPano entries in folder-creation order; the wrapper is synchronized per call, but
        /// every multi-step query here also locks SyncRoot so a snapshot sees a consistent list.
        /// </summary>
        public ArrayList panoList = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// StitchVideo batches (VideoN folders) that MovePano fills and CreateVideo encodes.
        /// </summary>
        public ArrayList svList = ArrayList.Synchronized(new ArrayList());
        BackgroundWorker worker_SplitVideoFrame;
        BackgroundWorker worker_StitchVideoFrame;
        BackgroundWorker worker_MoveFrame;
        BackgroundWorker worker_CreateVideo;
        BackgroundWorker worker_GetAudio;
        BackgroundWorker worker_SyntheticVideo;
        BackgroundWorker worker_StitchFill;
        private string infoPath = "";
        int startFrame;
        int endFrame;
        int maxSyncFrame;
        int minSyncFrame;
        int totalFrames;
        /// <summary>
        /// Count of finished panoramas; it is the end test for the stitch loop and for MovePano and
        /// CreateVideo, and it is reported through ProgressEvent.
        /// </summary>
        int stitchFrame;
        String outPath = "";
        String outRealPath = "";
        /// <summary>
        /// Output panorama width in pixels; fillHeight is derived from half of it.
        /// </summary>
        int resolution = 2000;
        StitchType stitchType;
        CodeType codeType;
        int rate;
        /// <summary>
        /// Incremented by every video load notification; reaching 7 fires VideoLoadedEvent.
        /// </summary>
        int loadVideoCounter = 0;
        bool isFill;
        String fillOrgImgPath = "";
        String fillImgPath = "";
        int fillHeight;
        public event Action CompleteEvent;
        public event Action<int, int> SetFrameEvent;
        public event Action<Image> ShowStitchImgEvent;
        public event Action<int, Image, long> SingleVideoLoadedEvent;
        public event Action VideoLoadedEvent;
        public event Action<int> ProgressEvent;
        public event Action StopStitchEvent;
        public event Action<string> ErrorMessageEvent;
        public event Action<bool> InitVideoInfoTimeOut;
        public event Action<string> StitchFillCompleteEvent;
        /// <summary>
        /// Number of frame folders added per split round; CreateFolder shrinks it for the last
        /// round, and only a fresh start resets it to 100.
        /// </summary>
        private int TakeFrameStep = 100;
        /// <summary>
        /// Maximum number of images MovePano puts in one VideoN batch before the batch is handed to
        /// the encoder.
        /// </summary>
        private int StitchVideoCount = 300;
        /// <summary>
        /// Number of frame folders created so far; it is seeded from the constructor's frame, so a
        /// continued run creates folders from that point on.
        /// </summary>
        private int splitFrameCount = 0;
        int fps = 30;
        string isBack = ValnoLio.Frameworks.Configuration.AppOperatorFace.Instance.GetValue("IsBack");
        /// <summary>
        /// Template list; CopyTemplate picks the entry with the highest Frame that is not past the
        /// current frame.
        /// </summary>
        List<TempInfoEntity> tempList;
        /// <summary>
        /// Last chosen template path; it persists between panoramas, so a frame with no matching
        /// entry keeps the previous template.
        /// </summary>
        string currentTemp;
        /// <summary>
        /// Counter and step (seconds per folder) used only by CreateHsFolder.
        /// </summary>
        private int splitSecond = 0;
        private int TakeSecondstep = 10;
        /// <summary>
        /// In HighSpeed mode, selects copying each video on its own thread instead of splitting the
        /// videos one after another on the split worker.
        /// </summary>
        private bool IsCopy = false;

        /// <summary>
        /// iPath is kept in infoPath. frame seeds both stitchFrame and splitFrameCount, so a
        /// resumed job counts on from an earlier position unless CreatePanoramaVideo resets them.
        /// </summary>
        public StitchVideoProOperation(String iPath, int frame)
        {
            this.videoList = new List<VideoOperation>();
            this.infoPath = iPath;
            this.stitchFrame = frame;
            this.splitFrameCount = frame;
            this.stitchOper.StitchFinishEvent += stitchOper_StitchFinishEvent;
            // Convert.ToInt32 turns a null configuration value into 0 and throws FormatException
            // on non-numeric text.
            int nThread = Convert.ToInt32(ValnoLio.Frameworks.Configuration.AppOperatorFace.Instance.GetValue("Thread"));
            this.threadPool = new ConcurrentThread(nThread);
        }

        /// <summary>
        /// 添加视频
        /// </summary>
        /// <param name="videoEntity"></param>
        public void AddVideo(VideoEntity videoEntity, String imgFileName, int videoIndex)
        {
            // Both events of every added video are relayed through this instance, so callers only
            // subscribe here.
            VideoOperation videOperation = new VideoOperation(imgFileName, videoIndex, videoEntity);
            videOperation.ShowVideoEvent += videoOper_ShowVideoEvent;
            videOperation.ErrorMessageEvent += videoOper_ErrorMessageEvent;
            this.videoList.Add(videOperation);
        }

        /// <summary>
        /// Relays the error text from any VideoOperation; nothing is raised when no handler is
        /// attached.
        /// </summary>
        void videoOper_ErrorMessageEvent(string message)
        {
            if (ErrorMessageEvent != null)
            {
                ErrorMessageEvent(message);
            }
        }

        /// <summary>
        /// Called once per loaded video. With seven videos, the seventh call raises the counter to
        /// 7, which fires VideoLoadedEvent and resets the counter. The reset happens only when a
        /// handler is attached; with none, the counter keeps growing.
        /// </summary>
        void videoOper_ShowVideoEvent(int videoIndex, Image image, long frameCount)
        {
            this.loadVideoCounter++;
            if (this.SingleVideoLoadedEvent != null)
            {
                this.SingleVideoLoadedEvent(videoIndex, image, frameCount);
            }
            if (this.loadVideoCounter > 6)
            {
                if (this.VideoLoadedEvent != null)
                {
                    this.VideoLoadedEvent();
                    loadVideoCounter = 0;
                }
            }
        }

        /// <summary>
        /// 清除视频
        /// </summary>
        public void ClearVideo()
        {
            // Only empties the list; subscriptions made in AddVideo remain on the removed
            // VideoOperation objects.
            if (this.videoList != null)
            {
                this.videoList.Clear();
            }
        }

        /// <summary>
        /// 图片拼接
        /// </summary>
        public void SetStitchType(StitchType sType)
        {
            this.stitchType = sType;
        }

        /// <summary>
        /// 开始全景视频
        /// </summary>
        /// <param name="outPath"></param>
        /// <param name="resolution"></param>
        public void CreatePanoramaVideo(String outPath, int resolution, StitchType stitchType, CodeType code, int rate, List<TempInfoEntity> tList, int sFrame, int eFrame, int maxsFrame, int minsFrame, int totalFrames, bool isFill, String fillPath, decimal proportion, bool isContinue, bool isCopy)
        {
            // The culture is set only on the calling thread; each worker method that needs it sets
            // it again on its own thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            this.resolution = resolution;
            this.stitchType = stitchType;
            this.codeType = code;
            this.rate = rate;
            this.tempList = tList;
            this.startFrame = sFrame;
            this.endFrame = eFrame;
            this.maxSyncFrame = maxsFrame;
            this.minSyncFrame = minsFrame;
            this.totalFrames = totalFrames;
            this.isFill = isFill;
            this.fillOrgImgPath = fillPath;
            // resolution / 2 is integer division before the decimal multiply. For example, 4000
            // and 0.25 give 2000 * 0.25 = 500, and 4001 also gives 500. Convert.ToInt32 rounds a
            // decimal result to the nearest even integer.
            this.fillHeight = Convert.ToInt32(resolution / 2 * proportion);
            this.IsCopy = isCopy;
            // Intermediate files go to <out>\PanoramaVideo\Backup; final files go to
            // <out>\PanoramaVideo (outRealPath), which the parameter, not the field, builds.
            String prefix = "PanoramaVideo\\Backup";
            this.outPath = Path.Combine(outPath, prefix);
            outRealPath = Path.Combine(outPath, "PanoramaVideo");
            // CreateDirectory also creates the PanoramaVideo parent and does nothing if the folder
            // exists.
            Directory.CreateDirectory(this.outPath);
            // The lists and static flags are cleared before any worker starts, so HighSpeed
            // waiters cannot see isStitch or isFill left over from a previous run.
            this.thread_List.Clear();
            this.panoList.Clear();
            this.svList.Clear();
            CommonOperation.splitVideo = new SplitVideoInfo();
            CommonOperation.isStitch = false;
            CommonOperation.isFill = false;
            // A continued run keeps stitchFrame and splitFrameCount from the constructor and
            // points fillImgPath at the existing Temp\Fill.png, so worker_DoWork skips
            // regenerating the fill. Stale intermediates are cleared first on a worker.
            if (isContinue)
            {
                this.fillImgPath = Application.StartupPath + "\\Temp\\Fill.png";
                BackgroundWorker worker_clearFiles = new BackgroundWorker();
                worker_clearFiles.DoWork += new DoWorkEventHandler(worker_clearFiles_DoWork);
                worker_clearFiles.RunWorkerAsync();
                // The completion handler chooses between final muxing only and restarting the
                // whole pipeline, so no stage starts before the clearing worker has finished.
                worker_clearFiles.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_clearFiles_RunWorkerCompleted);
            }
            else
            {
                // On a fresh start, the counters and step go back to their initial values, and the
                // empty fillImgPath makes worker_DoWork build the fill image when isFill is set.
                this.fillImgPath = "";
                this.stitchFrame = 0;
                this.splitFrameCount = 0;
                this.TakeFrameStep = 100;
                this.StartWorker();
            }
        }

        /// <summary>
        /// Forwards to CommonOperation with totalFrames and maxsFrame in the opposite order to this
        /// method's parameters, plus the loaded videos.
        /// </summary>
        public int GetProMaxValue(int maxsFrame, int totalFrames, bool isFill = false)
        {
            return CommonOperation.GetProMaxValue(totalFrames, maxsFrame, videoList, isFill);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void StopPanoramaVideo()
        {
            // Cancellation is cooperative: each loop below checks CancellationPending on its own
            // worker and exits at its next check. The fill-preview and file-clearing workers are
            // not cancelled here.
            if (this.worker_SplitVideoFrame != null && this.worker_SplitVideoFrame.IsBusy)
            {
                this.worker_SplitVideoFrame.CancelAsync();
            }
            if (this.worker_StitchVideoFrame != null && this.worker_StitchVideoFrame.IsBusy)
            {
                this.worker_StitchVideoFrame.CancelAsync();
            }
            if (this.worker_MoveFrame != null && this.worker_MoveFrame.IsBusy)
            {
                this.worker_MoveFrame.CancelAsync();
            }
            if (this.worker_CreateVideo != null && this.worker_CreateVideo.IsBusy)
            {
                this.worker_CreateVideo.CancelAsync();
            }
            if (this.worker_GetAudio != null && this.worker_GetAudio.IsBusy)
            {
                this.worker_GetAudio.CancelAsync();
            }
            if (this.worker_SyntheticVideo != null && this.worker_SyntheticVideo.IsBusy)
            {
                this.worker_SyntheticVideo.CancelAsync();
            }
            // Extraction threads do not look at a cancellation flag, so live ones are aborted;
            // Abort raises ThreadAbortException inside each thread. The list is then emptied so
            // the next split round starts with new slots.
            lock (this.thread_List)
            {
                foreach (Thread t in this.thread_List)
                {
                    if (t.IsAlive)
                    {
                        t.Abort();
                    }
                }
                this.thread_List.Clear();
            }
            // A fixed two-second pause, not a join, before StopStitchEvent; workers still inside a
            // long call may finish after the event is raised.
            Thread.Sleep(2000);
            if (StopStitchEvent != null)
            {
                StopStitchEvent();
            }
        }

        /// <summary>
        /// 创建线程
        /// </summary>
        void StartWorker()
        {
            // The split worker always starts first; it extracts frames (or HighSpeed videos) and
            // prepares the templates the other stages wait for.
            this.worker_SplitVideoFrame = new BackgroundWorker();
            this.worker_SplitVideoFrame.WorkerSupportsCancellation = true;
            this.worker_SplitVideoFrame.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker_SplitVideoFrame.RunWorkerAsync();
            // In HighSpeed mode, all three workers run at once and poll: the stitch worker waits
            // for the seven split flags, the fill worker waits for isStitch, and the progress
            // worker polls file sizes until both are done.
            if (this.stitchType == StitchType.HighSpeed)
            {
                this.worker_StitchVideoFrame = new BackgroundWorker();
                this.worker_StitchVideoFrame.WorkerSupportsCancellation = true;
                this.worker_StitchVideoFrame.DoWork += new DoWorkEventHandler(worker_StitchHsVideo_DoWork);
                this.worker_StitchVideoFrame.RunWorkerAsync();
                this.worker_CreateVideo = new BackgroundWorker();
                this.worker_CreateVideo.WorkerSupportsCancellation = true;
                this.worker_CreateVideo.DoWork += new DoWorkEventHandler(worker_StitchHsFillVideo_DoWork);
                this.worker_CreateVideo.RunWorkerAsync();
                this.worker_MoveFrame = new BackgroundWorker();
                this.worker_MoveFrame.WorkerSupportsCancellation = true;
                this.worker_MoveFrame.DoWork += new DoWorkEventHandler(worker_StitchHsVideoProgress);
                this.worker_MoveFrame.RunWorkerAsync();
            }
            else
            {
                // Only the stitch worker starts now. The move, encode and mux workers are created
                // idle and started on demand: by StitchVideoFrame or the finish callback, by
                // MovePano, and by CreateVideo.
                this.worker_StitchVideoFrame = new BackgroundWorker();
                this.worker_StitchVideoFrame.WorkerSupportsCancellation = true;
                this.worker_StitchVideoFrame.DoWork += new DoWorkEventHandler(worker_StitchVideoFrame_DoWork);
                this.worker_StitchVideoFrame.RunWorkerAsync();
                this.worker_MoveFrame = new BackgroundWorker();
                this.worker_MoveFrame.WorkerSupportsCancellation = true;
                this.worker_MoveFrame.DoWork += new DoWorkEventHandler(worker_MoveFrame_DoWork);
                this.worker_CreateVideo = new BackgroundWorker();
                this.worker_CreateVideo.WorkerSupportsCancellation = true;
                this.worker_CreateVideo.DoWork += new DoWorkEventHandler(worker_CreateVideo_DoWork);
                this.worker_GetAudio = new BackgroundWorker();
                this.worker_GetAudio.WorkerSupportsCancellation = true;
                this.worker_GetAudio.DoWork += new DoWorkEventHandler(worker_GetAudio_DoWork);
                // Audio extraction is skipped when project.wav already exists in Backup; on a
                // continued run it survives, because the clearing step deletes only
                // subdirectories.
                if (!File.Exists(outPath + "\\project.wav"))
                {
                    this.worker_GetAudio.RunWorkerAsync();
                }
                this.worker_SyntheticVideo = new BackgroundWorker();
                this.worker_SyntheticVideo.WorkerSupportsCancellation = true;
                this.worker_SyntheticVideo.DoWork += new DoWorkEventHandler(worker_SyntheticVideo_DoWork);
            }
        }

        /// <summary>
        /// After a continue-clear: if the earlier run had already stitched every frame and the mode
        /// is not HighSpeed, only the mux step is needed. Otherwise the full pipeline restarts from
        /// the saved counters.
        /// </summary>
        void worker_clearFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.stitchFrame >= this.totalFrames && this.stitchType != StitchType.HighSpeed)
            {
                // The audio worker is recreated but not started; SyntheticVideo starts it only if
                // project.wav is missing.
                this.worker_GetAudio = new BackgroundWorker();
                this.worker_GetAudio.WorkerSupportsCancellation = true;
                this.worker_GetAudio.DoWork += new DoWorkEventHandler(worker_GetAudio_DoWork);
                this.worker_SyntheticVideo = new BackgroundWorker();
                this.worker_SyntheticVideo.WorkerSupportsCancellation = true;
                this.worker_SyntheticVideo.DoWork += new DoWorkEventHandler(worker_SyntheticVideo_DoWork);
                this.worker_SyntheticVideo.RunWorkerAsync();
            }
            else
            {
                this.StartWorker();
            }
        }

        /// <summary>
        /// HighSpeed keeps only non-mp4 files in Backup, such as the template xml files. The other
        /// modes delete every subdirectory (frame folders and VideoN batches) but keep top-level
        /// files, including project.wav and the encoded video_*.mp4 segments.
        /// </summary>
        void worker_clearFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.stitchType == StitchType.HighSpeed)
            {
                string[] paths = Directory.GetFiles(outPath, "*.mp4");
                foreach (var path in paths)
                {
                    File.Delete(path);
                }
            }
            else
            {
                string[] paths = Directory.GetDirectories(outPath);
                foreach (var path in paths)
                {
                    Directory.Delete(path, true);
                }
            }
        }

        /// <summary>
        /// Runs the final join-and-mux step; the debug lines bracket it in the service log.
        /// </summary>
        void worker_SyntheticVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            CommonOperation.serviceLogger.Debug("Last video1");
            this.SyntheticVideo();
            CommonOperation.serviceLogger.Debug("Last video2");
        }

        void worker_GetAudio_DoWork(object sender, DoWorkEventArgs e)
        {
            CommonOperation.serviceLogger.Debug("Generating audio1");
            this.GetAudio();
            CommonOperation.serviceLogger.Debug("Generating audio2");
        }

        /// <summary>
        /// CreateVideo may recurse and finally starts the mux worker, so its end in the log does
        /// not mean the job is done.
        /// </summary>
        void worker_CreateVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            CommonOperation.serviceLogger.Debug("Generating video1");
            this.CreateVideo();
            CommonOperation.serviceLogger.Debug("Generating video2");
        }

        /// <summary>
        /// MovePano moves whatever frames are finished at this moment and then ends; it is
        /// restarted after each later stitch result.
        /// </summary>
        void worker_MoveFrame_DoWork(object sender, DoWorkEventArgs e)
        {
            CommonOperation.serviceLogger.Debug("Mobile video1");
            this.MovePano();
            CommonOperation.serviceLogger.Debug("Mobile video2");
        }

        void worker_StitchVideoFrame_DoWork(object sender, DoWorkEventArgs e)
        {
            CommonOperation.serviceLogger.Debug("Generating frame1");
            this.StitchVideoFrame();
            CommonOperation.serviceLogger.Debug("Generating frame2");
        }

        void worker_StitchHsVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            this.StitchHsVideo();
        }

        void worker_StitchHsFillVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            this.StitchHsFillVideo();
        }

        void worker_StitchHsVideoProgress(object sender, DoWorkEventArgs e)
        {
            this.StitchHsVideoProgress();
        }

        /// <summary>
        /// This is the body of the split worker for every round. StitchVideoFrame restarts it
        /// whenever fewer than 25 frames wait at Template, and each restart creates and fills the
        /// next TakeFrameStep folders.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An empty fillImgPath means the fill image has not been produced yet; ConvertFillImg
            // sets it and polls this worker's cancellation flag.
            if (isFill && String.IsNullOrEmpty(this.fillImgPath))
            {
                this.ConvertFillImg();
            }
            if (this.stitchType == StitchType.HighSpeed)
            {
                // HighSpeed writes the templates before splitting, since they depend only on the
                // sync offsets. The other modes split first, because CopyTemplate waits until
                // files appear in each new frame folder.
                CopyHsTemplate();
                SplitHsVideoFrame();
            }
            else
            {
                SplitVideoFrame();
                CopyTemplate();
            }
        }


        #region 视频相关

        /// <summary>
        /// 加载视频
        /// </summary>
        public void InitVideo(bool isSync)
        {
            // Every video starts loading its info first. The loop then re-checks the same index
            // with i-- and no sleep until FrameCount becomes non-zero.
            foreach (VideoOperation oper in this.videoList)
            {
                oper.InitVideoInfo();
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();
            for (int i = 0; i < this.videoList.Count; i++)
            {
                if (this.videoList[i].videoEntity.FrameCount == 0)
                {
                    // The 50-second budget is measured from the start of the whole wait, not per
                    // video. When it runs out, InitVideoInfoTimeOut gets the isSync flag and
                    // WavSyn is skipped.
                    if (sw.ElapsedMilliseconds > 50000)
                    {
                        sw.Stop();
                        if (this.InitVideoInfoTimeOut != null)
                        {
                            this.InitVideoInfoTimeOut(isSync);
                        }
                        return;
                    }
                    else
                    {
                        i--;
                    }
                }
            }
            sw.Stop();
            if (isSync)
            {
                this.WavSyn();
            }
        }

        public void WavSyn()
        {
            double currentValue = 0;
            double tempValue = 0;
            for (int i = 0; i < this.videoList.Count; i++)
            {
                // Each video's start frame is taken from its audio alignment plus 2.
                // Convert.ToInt32 rounds to even, so 118.5 + 2 = 120.5 becomes 120, while 119.5 +
                // 2 becomes 122.
                currentValue = videoList[i].WavSetFrameStart() + 2;
                // currentFrame set here is the per-video sync start that ShowVideo,
                // SplitVideoFrame and SplitHsVideoFrame offset from.
                this.videoList[i].currentFrame = Convert.ToInt32(currentValue);
                if (this.SetFrameEvent != null)
                {
                    this.SetFrameEvent(i, Convert.ToInt32(currentValue));
                }
                CommonOperation.panoramaLogger.Debug(i + "--tempFirstValue:" + currentValue + ",tempValue:" + tempValue);
            }
        }

        /// <summary>
        /// 显示视频
        /// </summary>
        /// <param name="frame"></param>
        public void ShowVideo(int frame, int minSyncFrame, int maxSyncFrame)
        {
            // frame 0 shows each video at its own sync start. Up to maxSyncFrame the sync start is
            // shown unchanged. Beyond it, each video moves by frame - minSyncFrame and is clamped
            // to its FrameCount.
            foreach (VideoOperation model in this.videoList)
            {
                if (frame == 0)
                {
                    model.ShowVideo(model.currentFrame);
                }
                else
                {
                    int currentFrame = model.currentFrame;

                    if (frame > maxSyncFrame)
                    {
                        // Example: currentFrame 120, minSyncFrame 100, maxSyncFrame 150 and frame
                        // 200 give 200 + 120 - 100 = 220.
                        currentFrame = frame + model.currentFrame - minSyncFrame;
                        if (currentFrame > model.videoEntity.FrameCount)
                        {
                            currentFrame = Convert.ToInt32(model.videoEntity.FrameCount);
                        }
                    }
                    model.ShowVideo(currentFrame);
                }
            }
        }

        /// <summary>
        /// 显示单个视频
        /// </summary>
        /// <param name="videoIndex"></param>
        /// <param name="frame"></param>
        /// <param name="frameIndex"></param>
        public void SingleShowVideo(int videoIndex, int frame, int frameIndex)
        {
            // Setting the counter to 6 makes the load notification for this single video reach 7,
            // so VideoLoadedEvent fires after just one reload.
            this.loadVideoCounter = 6;
            this.videoList[videoIndex].SingleShowVideo(frame, frameIndex);
        }

        /// <summary>
        /// 设置单个缩略图
        /// </summary>
        public void SetCurrentFrame(int frame1, int frame2, int frame3, int frame4, int frame5, int frame6, int frame7)
        {
            // Requires at least seven loaded videos; a shorter list throws
            // ArgumentOutOfRangeException at the first missing index.
            this.videoList[0].currentFrame = frame1;
            this.videoList[1].currentFrame = frame2;
            this.videoList[2].currentFrame = frame3;
            this.videoList[3].currentFrame = frame4;
            this.videoList[4].currentFrame = frame5;
            this.videoList[5].currentFrame = frame6;
            this.videoList[6].currentFrame = frame7;
        }

        #endregion

        #region 图片拼接

        /// <summary>
        /// Stitching runs on a background thread; the three arguments are packed in the fixed order
        /// that StitchImage unpacks.
        /// </summary>
        public void ShowStitchImage(String tpath, bool isEncrypt, bool isContinue = false)
        {
            Thread t = new Thread(StitchImage);
            t.IsBackground = true;
            object[] parameters = new object[3];
            parameters[0] = tpath;
            parameters[1] = isEncrypt;
            parameters[2] = isContinue;
            t.Start(parameters);
        }

        public void StitchImage(object obj)
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
                object[] parameters = obj as object[];
                string tempPath = parameters[0].ToString();
                bool isEncrypt = Convert.ToBoolean(parameters[1]);
                bool isContinue = Convert.ToBoolean(parameters[2]);
                // The final argument 7 is the number of source images stitched, matching the seven
                // videos the rest of this class expects.
                string imageFile = this.stitchOper.StitchImage(tempPath, isEncrypt, isContinue, this.stitchType, 7);
                Image image = null;
                if (!String.IsNullOrEmpty(imageFile))
                {
                    // Reading the bytes first leaves the file free to be replaced.
                    // Image.FromStream needs its stream for the lifetime of the image, which is
                    // why the MemoryStream is not disposed.
                    image = Image.FromStream(new MemoryStream(File.ReadAllBytes(imageFile)));
                }
                // Handlers receive null both when no file was produced and when stitching threw.
                if (this.ShowStitchImgEvent != null)
                {
                    this.ShowStitchImgEvent(image);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                if (this.ShowStitchImgEvent != null)
                {
                    this.ShowStitchImgEvent(null);
                }
            }
        }

        #endregion

        #region 拼接新fill

        /// <summary>
        /// Retries once a second until GetFillImage reports success and the written file is
        /// non-empty. Cancelling the split worker is the only other way out, so this must run on
        /// that worker.
        /// </summary>
        private void ConvertFillImg()
        {
            fillImgPath = Application.StartupPath + "\\Temp\\Fill.png";
            while (true)
            {
                if (PremiumOperation.GetFillImage(fillOrgImgPath, fillImgPath, resolution, fillHeight))
                {
                    if (CommonOperation.GetFileLength(fillImgPath) > 0)
                    {
                        break;
                    }
                }
                if (this.worker_SplitVideoFrame.CancellationPending)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Builds a fill preview at CommonOperation.PreviewWidth. It converts the fill source to
        /// TempFill.jpg, combines it with the preview into ProjectFill.jpg, and reports that path,
        /// or an empty string if either step failed.
        /// </summary>
        void worker_StitchFill_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                object[] para = e.Argument as object[];
                string prePath = para[0].ToString();
                decimal heigthPro = Convert.ToDecimal(para[1]);
                string fillPath = para[2].ToString();
                string stitchPath = Application.StartupPath + "\\Temp\\ProjectFill.jpg";
                string convertPath = Application.StartupPath + "\\Temp\\TempFill.jpg";
                int resolution = CommonOperation.PreviewWidth;
                // Integer division happens before the decimal conversion. A preview width of 1001
                // and heigthPro 0.3 give 500 * 0.3 = 150.
                int fillHeight = Convert.ToInt32(new decimal(resolution / 2) * heigthPro);
                string realPath = "";
                if (PremiumOperation.GetFillImage(fillPath, convertPath, resolution, fillHeight))
                {
                    if (Base.IO.ImageOperation.ImgCombine(prePath, convertPath, stitchPath, heigthPro))
                    {
                        File.Delete(convertPath);
                        realPath = stitchPath;
                    }
                }
                if (this.StitchFillCompleteEvent != null)
                {
                    this.StitchFillCompleteEvent(realPath);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// Each request gets a new worker; no cancellation is requested from an earlier one that is
        /// still running.
        /// </summary>
        public void StitchFillPreview(string prePath, decimal heigthPro, string fillPath)
        {
            object[] para = new object[] { prePath, heigthPro, fillPath };
            if (this.worker_StitchFill != null && this.worker_StitchFill.IsBusy)
            {
                this.worker_StitchFill.Dispose();
            }
            this.worker_StitchFill = new BackgroundWorker();
            this.worker_StitchFill.DoWork += new DoWorkEventHandler(worker_StitchFill_DoWork);
            this.worker_StitchFill.RunWorkerAsync(para);
        }
        #endregion

        #region 拆分视频帧

        /// <summary>
        /// 拆分视频帧
        /// </summary>
        private void SplitVideoFrame()
        {
            try
            {
                // A round runs only while frames remain. CreateFolder adds the round's folders and
                // advances splitFrameCount before the threads are started.
                if (this.splitFrameCount < totalFrames)
                {
                    CreateFolder();
                    int count = 7;
                    for (int i = 0; i < this.videoList.Count; i++)
                    {
                        if (worker_SplitVideoFrame.CancellationPending)
                        {
                            break;
                        }
                        VideoOperation operation = this.videoList[i];
                        int frame = operation.currentFrame;
                        // Past the sync range, each video starts at startFrame shifted by its own
                        // offset, as in ShowVideo but without clamping to FrameCount.
                        if (startFrame > maxSyncFrame)
                        {
                            frame = startFrame + operation.currentFrame - minSyncFrame;
                        }
                        // Argument order expected by ApartVideoFrame: start frame, end frame,
                        // Backup folder, round size, and the folder count after this round's
                        // folders were added. On a first round of 100, that count is 100.
                        object[] para = { frame, endFrame, outPath, TakeFrameStep, splitFrameCount };
                        // After the first round fills seven slots, later rounds start a new thread
                        // and store it at the video's index in place of the previous one.
                        if (this.thread_List.Count >= count)
                        {
                            Thread t2 = thread_List[i];
                            t2 = new Thread(operation.ApartVideoFrame);
                            t2.IsBackground = true;
                            t2.Start(para);
                            lock (this.thread_List)
                            {
                                this.thread_List[i] = t2;
                            }
                        }
                        else
                        {
                            lock (this.thread_List)
                            {
                                Thread t = new Thread(operation.ApartVideoFrame);
                                t.IsBackground = true;
                                t.Start(para);
                                this.thread_List.Add(t);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error("拆分视频帧1", ex);
            }
        }

        private void SplitHsVideoFrame()
        {
            try
            {
                // A new SplitVideoInfo clears the seven completion flags that StitchHsVideo waits
                // on.
                CommonOperation.splitVideo = new SplitVideoInfo();
                for (int i = 0; i < this.videoList.Count; i++)
                {
                    if (worker_SplitVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    VideoOperation operation = this.videoList[i];
                    int frame = operation.currentFrame;
                    if (startFrame > maxSyncFrame)
                    {
                        frame = startFrame + operation.currentFrame - minSyncFrame;
                    }
                    // Argument order: start frame, end frame, Backup folder, this video's offset
                    // from minSyncFrame, and maxSyncFrame.
                    object[] para = { startFrame, endFrame,  outPath, operation.currentFrame - minSyncFrame, maxSyncFrame };
                    if (IsCopy)
                    {
                        Thread t = new Thread(operation.CopyHsVideoFrame);
                        t.IsBackground = true;
                        t.Start(para);
                        thread_List.Add(t);
                    }
                    else
                    {
                        // Without IsCopy, the videos are processed one after another on the split
                        // worker thread, so the cancellation check only runs between videos.
                        operation.ApartHsVideoFrame(para);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error("拆分视频帧1", ex);
            }
        }

        /// <summary>
        /// 创建全景帧文件夹
        /// </summary>
        private void CreateFolder()
        {
            try
            {
                // The panoList lock also serialises changes to splitFrameCount and TakeFrameStep.
                lock (this.panoList.SyncRoot)
                {
                    // The last round is cut to the frames that remain. With 250 total frames, 200
                    // split and a step of 100, the step becomes 50 and creates Stitch000201 to
                    // Stitch000250.
                    if (splitFrameCount + TakeFrameStep >= totalFrames)
                    {
                        TakeFrameStep = totalFrames - splitFrameCount;
                    }
                    for (int i = 0; i < TakeFrameStep; i++)
                    {
                        splitFrameCount++;
                        // Ids are padded to six digits, so 42 becomes Stitch000042. Equal-width
                        // names keep the folders in frame order.
                        String name = String.Format("Stitch{0}", splitFrameCount.ToString().PadLeft(6, '0'));
                        String itemName = Path.Combine(outPath, name);
                        // A folder that already exists is not added to panoList, but the counter
                        // still moves past it.
                        if (!Directory.Exists(itemName))
                        {
                            Directory.CreateDirectory(itemName);
                            StitchPano stPano = new StitchPano();
                            stPano.Id = splitFrameCount;
                            stPano.FilePath = itemName;
                            stPano.State = StitchState.Split;
                            panoList.Add(stPano);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void CreateHsFolder()
        {
            try
            {
                lock (this.panoList.SyncRoot)
                {
                    // Integer division: 9000 total frames at 30 per second and 10 seconds per
                    // folder give 9000 / 30 / 10 + 1 = 31 folders.
                    for (int i = 0; i < totalFrames / 30 / TakeSecondstep + 1; i++)
                    {
                        splitSecond++;
                        String name = String.Format("Stitch{0}", splitSecond.ToString().PadLeft(6, '0'));
                        String itemName = Path.Combine(outPath, name);
                        if (!Directory.Exists(itemName))
                        {
                            Directory.CreateDirectory(itemName);
                            StitchPano stPano = new StitchPano();
                            stPano.Id = splitSecond;
                            stPano.FilePath = itemName;
                            stPano.State = StitchState.Split;
                            panoList.Add(stPano);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        #endregion

        #region 操作模板

        /// <summary>
        /// 复制模板
        /// </summary>
        private void CopyTemplate()
        {
            try
            {
                // Only panos that were at Split when the snapshot was taken are processed. Folders
                // created later are picked up on the next split-worker run.
                List<StitchPano> initialPanos = new List<StitchPano>();
                lock (this.panoList.SyncRoot)
                {
                    initialPanos = this.panoList.OfType<StitchPano>().Where(l => l.State == StitchState.Split).ToList();
                }
                // Each pano is retried through i-- with a two-second sleep until its template is
                // written, so the loop ends only on success for all panos or on cancellation.
                for (int i = 0; i < initialPanos.Count; i++)
                {
                    if (this.worker_SplitVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    StitchPano pano = initialPanos[i];
                    if (pano.State == StitchState.Split)
                    {
                        try
                        {
                            // The template step waits until a frame folder holds more than five
                            // files, which means the extraction threads have written into it.
                            if (Directory.GetFiles(pano.FilePath).Length > 5)
                            {
                                // Picks the latest template whose Frame is not past the absolute
                                // frame startFrame + Id. Templates at 0 and 500, startFrame 300
                                // and Id 250 give 550, so the template at 500 is used.
                                TempInfoEntity temp = this.tempList.Where(l => l.Frame <= this.startFrame + pano.Id).OrderByDescending(l => l.Frame).FirstOrDefault();
                                if (temp != null)
                                {
                                    this.currentTemp = temp.LocalTempPath;
                                }
                                // Writes PTGuiTemplate.pts into the frame folder from the chosen
                                // template at the output resolution. Only success moves the pano
                                // to Template, where the stitch loop can take it.
                                bool changeState = CommonOperation.ChangePtSize(this.currentTemp, pano.FilePath + @"\PTGuiTemplate.pts", 2000, this.resolution, false, false);
                                if (changeState)
                                {
                                    pano.State = StitchState.Template;
                                }
                                else
                                {
                                    i--;
                                    Thread.Sleep(2000);
                                }
                            }
                            else
                            {
                                i--;
                                Thread.Sleep(2000);
                            }

                        }
                        catch
                        {
                            i--;
                            Thread.Sleep(2000);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void CopyHsTemplate()
        {
            try
            {

                // Four xml files for the HighSpeed stitcher are placed in Backup. If any step
                // throws, the error is logged and the later files are not written.
                String exePath = Application.StartupPath + "\\Tools";
                String tempPath1 = outPath + "\\7pt1.xml";
                // 7pt1.xml is built from the model using every video's start offset and the sync
                // range; IsCopy is forwarded.
                CommonOperation.ChangeHsPtStart(exePath + @"\hspt\model\7pt1.xml",
                                                tempPath1, videoList,
                                                startFrame,
                                                minSyncFrame,
                                                maxSyncFrame,
                                                true,
                                                this.IsCopy
                                                );


                String templatePath1 = Application.StartupPath + "\\Temp\\7pt4.xml";
                String tempPath2 = outPath + "\\7pt4.xml";
                // 7pt4.xml comes from the Temp folder rather than the Tools models and overwrites
                // any earlier copy.
                File.Copy(templatePath1, tempPath2, true);
                String templatePath2 = exePath + @"\hspt\model\7pt5.xml";
                String tempPath3 = outPath + "\\7pt5.xml";
                CommonOperation.CopyFile(templatePath2, tempPath3, true);

                String templatePath3 = exePath + @"\hspt\model\7pt2.xml";
                String tempPath4 = outPath + "\\7pt2.xml";
                string realPath = this.outRealPath + @"\video.mp4";
                // 7pt2.xml is sized to the output resolution and pointed at video.mp4 in the final
                // PanoramaVideo folder.
                CommonOperation.ChangeHsPtSize(templatePath3, tempPath4, resolution, true, realPath);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void StitchHsFillVideo()
        {
            while (true)
            {
                try
                {
                    // Without fill, this worker ends at once, and StitchHsVideo finalises the
                    // video itself.
                    if (!this.isFill || this.worker_CreateVideo.CancellationPending)
                    {
                        return;
                    }
                    // Fill is applied only after StitchHsVideo has set isStitch. Setting isFill
                    // afterwards tells StitchHsVideoProgress that both stages are done.
                    if (this.isFill && CommonOperation.isStitch)
                    {
                        ffmpegOperation.FillVideo(this.outRealPath, this.fillImgPath);
                        CommonOperation.isFill = true;
                        return;
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// 拼接高速视频
        /// </summary>
        private void StitchHsVideo()
        {
            while (true)
            {
                try
                {
                    if (this.worker_StitchVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    // Stitching starts only after all seven split jobs have reported completion;
                    // until then the flags are polled once a second.
                    if (CommonOperation.splitVideo.isVideoComplete1 &&
                        CommonOperation.splitVideo.isVideoComplete2 &&
                        CommonOperation.splitVideo.isVideoComplete3 &&
                        CommonOperation.splitVideo.isVideoComplete4 &&
                        CommonOperation.splitVideo.isVideoComplete5 &&
                        CommonOperation.splitVideo.isVideoComplete6 &&
                        CommonOperation.splitVideo.isVideoComplete7
                        )
                    {
                        // With no fill, the result is converted here. With fill, StitchHsFillVideo
                        // produces the final video after isStitch is set.
                        this.stitchOper.StitchHsVideo(outPath, 7);
                        if (!this.isFill)
                        {
                            ffmpegOperation.ChangeVideo(this.outRealPath);
                        }
                        CommonOperation.isStitch = true;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// 查询进度
        /// </summary>
        private void StitchHsVideoProgress()
        {
            // Polls without any delay between passes until one of the two completion branches runs
            // or a worker is cancelled.
            while (true)
            {
                try
                {
                    if (this.worker_StitchVideoFrame.CancellationPending || this.worker_CreateVideo.CancellationPending)
                    {
                        break;
                    }
                    if (this.ProgressEvent != null && !this.worker_StitchVideoFrame.CancellationPending)
                    {
                        // The fill run is complete. -999 is reported only on these completion
                        // branches. Backup and the intermediate video.mp4 are deleted, with one
                        // retry after 10 seconds if video.mp4 is still in use.
                        if (this.isFill && CommonOperation.isStitch && CommonOperation.isFill)
                        {
                            int length = -999;
                            this.ProgressEvent(length);
                            Directory.Delete(outPath, true);
                            Thread.Sleep(1000);
                            try
                            {
                                File.Delete(this.outRealPath + @"\video.mp4");
                            }
                            catch
                            {
                                Thread.Sleep(10000);
                                File.Delete(this.outRealPath + @"\video.mp4");
                            }
                            break;
                        }
                        else if (!this.isFill && CommonOperation.isStitch)
                        {
                            int length = -999;
                            this.ProgressEvent(length);
                            Directory.Delete(outPath, true);
                            File.Copy(this.outRealPath + @"\TempVideo.mp4", this.outRealPath + @"\video.mp4", true);
                            try
                            {
                                File.Delete(this.outRealPath + @"\TempVideo.mp4");
                            }
                            catch
                            {
                                Thread.Sleep(10000);
                                File.Delete(this.outRealPath + @"\TempVideo.mp4");
                            }
                            break;
                        }
                        else
                        {
                            // While running, progress is the length figure from CommonOperation
                            // for the Backup folder against video.mp4, plus FillVideo.mp4 when
                            // filling, cast to int.
                            long length = CommonOperation.GetCopyVideoLength(outPath, this.outRealPath + @"\video.mp4");
                            if (this.isFill)
                            {
                                length += CommonOperation.GetCopySingleVideoLength(this.outRealPath + @"\FillVideo.mp4");
                            }
                            this.ProgressEvent((int)(length));
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        #endregion

        #region 图片拼接

        private void StitchVideoFrame()
        {
            // Main loop of the non-HighSpeed stitch stage. It repeatedly takes the panos at
            // Template, stitches them, advances stitchFrame, starts MovePano, and restarts the
            // split worker when the backlog drops.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            while (true)
            {
                try
                {
                    if (this.worker_StitchVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    List<StitchPano> copyPanoList = new List<StitchPano>();
                    lock (this.panoList.SyncRoot)
                    {
                        // The snapshot is taken under the lock. State changes made later through
                        // the snapshot objects are seen by the other stages, because the list
                        // holds the same StitchPano instances.
                        copyPanoList = this.panoList.OfType<StitchPano>().Where(l => l.State == StitchState.Template).ToList();
                    }
                    if (this.stitchType == StitchType.Normal)
                    {
                        // Normal mode submits panos only when the pool reports a non-zero count.
                        // At the first rejected submission the rest stay at Template for the next
                        // pass two seconds later, and results arrive through
                        // stitchOper_StitchFinishEvent.
                        if (threadPool.GetAliveCount() > 0)
                        {
                            for (int i = 0; i < copyPanoList.Count; i++)
                            {
                                StitchPano pano = copyPanoList[i];
                                if (this.threadPool.AddThread(stitchOper.PTStitchSimpleImage, pano))
                                {
                                    pano.State = StitchState.Stitch;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        // Other modes stitch up to 12 frames in one call. Each template path is
                        // quoted and followed by a space, e.g.
                        // "...\Stitch000001\PTGuiTemplate.pts" .
                        String path = "";
                        int panoCount = 12;
                        int pCount = 0;
                        for (int i = 0; i < copyPanoList.Count; i++)
                        {
                            StitchPano pano = copyPanoList[i];
                            if (pCount < panoCount)
                            {
                                path += String.Format("\"{0}\\PTGuiTemplate.pts\" ", pano.FilePath);
                                pCount++;
                                pano.State = StitchState.Stitch;
                            }
                            else
                            {
                                pCount = 0;
                                break;
                            }
                        }
                        if (path != "")
                        {
                            // Per the checks below, an empty return means the whole batch
                            // succeeded. Otherwise the returned text holds the paths of the frames
                            // that have to be stitched again.
                            String upFilePath = this.stitchOper.PtguiStitchSimpleImage(path, this.resolution);
                            if (this.worker_StitchVideoFrame.CancellationPending)
                            {
                                break;
                            }
                            List<StitchPano> finishPano = new List<StitchPano>();
                            lock (this.panoList.SyncRoot)
                            {
                                // All panos at Stitch are re-read under the lock; in these modes
                                // that is exactly the batch just sent.
                                finishPano = this.panoList.OfType<StitchPano>().Where(l => l.State == StitchState.Stitch).ToList();
                            }
                            if (String.IsNullOrEmpty(upFilePath))
                            {
                                foreach (StitchPano pano in finishPano)
                                {
                                    pano.State = StitchState.Finish;
                                    this.stitchFrame++;
                                }
                            }
                            else
                            {
                                foreach (StitchPano pano in finishPano)
                                {
                                    // A pano whose folder path appears in the returned text goes
                                    // back to Template and is retried in a later batch; every
                                    // other pano is counted as finished.
                                    if (!upFilePath.Contains(pano.FilePath))
                                    {
                                        pano.State = StitchState.Finish;
                                        this.stitchFrame++;
                                    }
                                    else
                                    {
                                        pano.State = StitchState.Template;
                                    }
                                }
                            }
                            // A MovePano run that is already busy is not restarted; the next
                            // finished batch triggers it again, so finished frames are moved
                            // later.
                            if (!this.worker_MoveFrame.IsBusy)
                            {
                                this.worker_MoveFrame.RunWorkerAsync();
                            }
                            if (this.ProgressEvent != null)
                            {
                                if (!this.worker_StitchVideoFrame.CancellationPending)
                                {
                                    this.ProgressEvent(this.stitchFrame);
                                }

                            }
                        }
                    }
                    // The loop ends once every frame is counted as finished; HighSpeed never
                    // reaches this method.
                    if (this.stitchFrame >= this.totalFrames)
                    {
                        break;
                    }
                    lock (this.panoList.SyncRoot)
                    {
                        // Backpressure: a new split round is started only when fewer than 25
                        // frames wait at Template and the split worker is idle. This limits how
                        // far extraction runs ahead of stitching.
                        if (this.panoList.OfType<StitchPano>().Where(l => l.State == StitchState.Template).ToList().Count < 25)
                        {
                            if (!this.worker_SplitVideoFrame.IsBusy)
                            {
                                this.worker_SplitVideoFrame.RunWorkerAsync();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        private void MovePano()
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            StitchVideo svVideo = new StitchVideo();
            try
            {
                lock (this.svList.SyncRoot)
                {
                    // The first batch with room (fewer than 300 images) is reused; otherwise a new
                    // VideoN folder is created, with N = current batch count + 1.
                    svVideo = this.svList.OfType<StitchVideo>().Where(l => l.Count < this.StitchVideoCount).FirstOrDefault();
                    if (this.svList.Count == 0 || svVideo == null)
                    {
                        int count = this.svList.Count + 1;
                        string filePath = String.Format("{0}\\Video{1}", this.outPath, count);
                        Directory.CreateDirectory(filePath);
                        svVideo = new StitchVideo();
                        svVideo.Id = count;
                        svVideo.State = SVState.Template;
                        svVideo.Count = 0;
                        svVideo.FilePath = filePath;
                        this.svList.Add(svVideo);
                    }
                }
                List<StitchPano> completePanos = new List<StitchPano>();
                lock (this.panoList.SyncRoot)
                {
                    // TakeWhile stops at the first unfinished pano, so images are moved in frame
                    // order. States [Finish, Finish, Stitch, Finish] move only the first two; the
                    // fourth waits for the third.
                    completePanos = this.panoList.OfType<StitchPano>().TakeWhile(l => l.State == StitchState.Finish).ToList();
                }
                foreach (StitchPano pano in completePanos)
                {
                    try
                    {
                        String inPath = String.Format("{0}\\PTGuiTemplate.jpg", pano.FilePath);
                        // Images are numbered from the batch's current count, 0001.jpg onward, so
                        // the encoder sees one continuous sequence per batch.
                        String destFilename = String.Format("{0}\\{1}.jpg", svVideo.FilePath, (svVideo.Count + 1).ToString().PadLeft(4, '0'));
                        File.Move(inPath, destFilename);
                        svVideo.Count++;
                        Directory.Delete(pano.FilePath, true);
                        lock (this.panoList.SyncRoot)
                        {
                            this.panoList.Remove(pano);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonOperation.panoramaLogger.Debug(ex);
                    }
                }
                // A batch is closed when it is full or when the last frame has been stitched, so
                // the final batch may be shorter. The encoder is started if it is idle.
                if (svVideo.Count >= this.StitchVideoCount || this.stitchFrame >= this.totalFrames)
                {
                    svVideo.State = SVState.Finish;
                    if (!this.worker_CreateVideo.IsBusy)
                    {
                        this.worker_CreateVideo.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// 创建视频
        /// </summary>
        private void CreateVideo()
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            try
            {
                List<StitchVideo> pendingVideos = new List<StitchVideo>();
                lock (this.svList.SyncRoot)
                {
                    // Only batches closed by MovePano are encoded; the batch still being filled
                    // stays at Template.
                    pendingVideos = this.svList.OfType<StitchVideo>().Where(l => l.State == SVState.Finish).ToList();
                }
                for (int i = 0; i < pendingVideos.Count; i++)
                {
                    if (this.worker_CreateVideo.CancellationPending)
                    {
                        return;
                    }
                    StitchVideo sv = pendingVideos[i];
                    // When encoding fails, i-- retries the same batch straight away with no retry
                    // limit, until the worker is cancelled.
                    if (ffmpegOperation.StitchVideo(sv.FilePath, this.resolution, fps, this.codeType, this.rate.ToString(), fillImgPath, isFill))
                    {
                        sv.State = SVState.Complete;
                        string sourceFile = String.Format("{0}\\video.mp4", sv.FilePath);
                        // The segment is copied to Backup with a millisecond timestamp in its
                        // name, so each segment gets its own file.
                        string destFile = String.Format("{0}\\video_{1}.mp4", outPath, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                        try
                        {
                            File.Copy(sourceFile, destFile, true);
                            Thread.Sleep(100);
                            Directory.Delete(sv.FilePath, true);
                        }
                        catch (Exception ex)
                        {
                            CommonOperation.panoramaLogger.Debug(ex);
                        }
                    }
                    else
                    {
                        i--;
                    }
                }
                // Segments are joined after every pass, not only at the end.
                ffmpegOperation.JoinVideo(this.outPath);
                // Once all frames are done, batches closed while this pass was running are handled
                // by a recursive call. When none are left, the mux worker is started.
                if (this.stitchFrame >= this.totalFrames)
                {
                    int len = 0;
                    lock (this.svList.SyncRoot)
                    {
                        len = this.svList.OfType<StitchVideo>().Where(l => l.State == SVState.Finish).Count();
                    }
                    if (len > 0)
                    {
                        CreateVideo();
                    }
                    else
                    {
                        this.worker_SyntheticVideo.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void GetAudio()
        {
            try
            {
                // Audio starts at maxSyncFrame, or at startFrame if that is later, and is taken
                // from the first video only. The worker is passed in so the extraction can see
                // cancellation.
                int sFrame = maxSyncFrame;
                if (startFrame > maxSyncFrame)
                {
                    sFrame = startFrame;
                }
                this.videoList[0].GetVideoWav(this.outPath, sFrame, this.endFrame, this.worker_GetAudio);
                if (!this.worker_GetAudio.CancellationPending)
                {
                    // Joining is skipped when cancelled, so a later SyntheticVideo run finds no
                    // project.wav and starts extraction again.
                    ffmpegOperation.JoinAudioWav(this.outPath);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void SyntheticVideo()
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            try
            {
                // Segments are joined once more before muxing, in case CreateVideo's last join
                // came before a segment was written.
                ffmpegOperation.JoinVideo(this.outPath);
                // Polls every 10 seconds. While audio extraction is busy it waits; if project.wav
                // is missing it restarts extraction; a failed mux is retried on the next pass.
                while (true)
                {
                    if (!this.worker_GetAudio.IsBusy)
                    {
                        if (File.Exists(this.outPath + "\\project.wav"))
                        {
                            if (ffmpegOperation.SyntheticAudioAndVideo(this.outPath))
                            {
                                try
                                {
                                    // After a successful mux the whole Backup folder is removed. A
                                    // delete failure is only logged and CompleteEvent is still
                                    // raised.
                                    Directory.Delete(this.outPath, true);
                                }
                                catch (Exception ex)
                                {
                                    CommonOperation.panoramaLogger.Error(ex);
                                }
                                this.CompleteEvent();
                                break;
                            }
                        }
                        else
                        {
                            this.worker_GetAudio.RunWorkerAsync();
                        }
                    }
                    Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// Called by stitchOper when a pooled Normal-mode job ends. Pool threads can report at the
        /// same time, hence the Interlocked increment. A failed frame goes back to Template so the
        /// stitch loop resubmits it.
        /// </summary>
        void stitchOper_StitchFinishEvent(StitchPano pano, bool isComplete)
        {
            if (isComplete)
            {
                pano.State = StitchState.Finish;
                Interlocked.Increment(ref this.stitchFrame);
                // The lock makes the IsBusy check and the start one step, so two callbacks cannot
                // both start the worker; RunWorkerAsync on a busy worker throws
                // InvalidOperationException.
                lock (this.worker_MoveFrame)
                {
                    if (!this.worker_MoveFrame.IsBusy)
                    {
                        this.worker_MoveFrame.RunWorkerAsync();
                    }
                }
                // Progress is reported only while the stitch loop is running and not cancelled, so
                // late callbacks after a stop do not update the caller.
                if (this.ProgressEvent != null && this.worker_StitchVideoFrame.IsBusy && !this.worker_StitchVideoFrame.CancellationPending)
                {
                    this.ProgressEvent(this.stitchFrame);
                }
            }
            else
            {
                pano.State = StitchState.Template;
            }
        }

        #endregion
    }
}
