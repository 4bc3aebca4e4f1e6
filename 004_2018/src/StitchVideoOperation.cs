/*
 * Turns a set of six synchronised camera videos into one panorama video through a chain of
 * BackgroundWorker stages that hand work to each other through shared state. In the default path,
 * frames are split into numbered StitchPano folders, each folder gets a template, and folders are
 * stitched into images. Finished images are then moved into batches of StitchVideoCount frames,
 * each batch is encoded, and the pieces are joined and merged with extracted audio. Each pano
 * moves INITIAL → SPLIT → LOADING → COMPLETE, and that state decides which worker picks it up
 * next; panoList and svList are synchronized lists read and written by several workers under their
 * SyncRoot. For StitchType.HoSai the split, stitch, fill and progress stages instead run
 * concurrently on whole videos and coordinate through the static flags CommonOperation.splitVideo,
 * isStitch and isFill. Callers add the videos, initialise and sync them, then call
 * CreatePanoramaVideo, and they follow the job through the events.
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
using ValnoLio.Frameworks.Configuration;
using ValnoLio.Frameworks.Logger;
using Syrorix.Video.Base;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// Holds the settings of one job and the handles of its stage workers. CreatePanoramaVideo
    /// clears thread_List, panoList and svList and resets the shared CommonOperation flags before
    /// any stage starts, so each call begins from empty lists.
    /// </summary>
    public class StitchVideoOperation
    {
        //临时拼接类
        private StitchOperation stitchOper = new StitchOperation();
        //视频对象集合
        private List<VideoOperation> videoList;
        //线程池
        private ConcurrentThread threadPool;
        /// <summary>
        /// Frame-splitting threads, one per video in the default path. After the first round, slot
        /// N holds the latest thread for video N. StopPanoramaVideo aborts any that are still alive
        /// and empties the list under a lock on the list itself.
        /// </summary>
        private List<Thread> thread_List = new List<Thread>();
        //拼接对象集合
        public ArrayList panoList = ArrayList.Synchronized(new ArrayList());
        //生成视频集合
        public ArrayList svList = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// Each stage has its own worker. StartWorker creates them, stages start one another with
        /// RunWorkerAsync only when the target is idle, and StopPanoramaVideo asks every busy one
        /// to cancel; the loops check CancellationPending between steps.
        /// </summary>
        private BackgroundWorker worker_SplitVideoFrame;
        private BackgroundWorker worker_StitchVideoFrame;
        private BackgroundWorker worker_MoveFrame;
        private BackgroundWorker worker_CreateVideo;
        private BackgroundWorker worker_GetAudio;
        private BackgroundWorker worker_SyntheticVideo;
        /// <summary>
        /// Used only by StitchFillPreview for the fill preview image; StopPanoramaVideo does not
        /// touch it.
        /// </summary>
        private BackgroundWorker worker_StitchFill;


        /// <summary>
        /// 临时模板文件路径
        /// </summary>
        private string infoPath;

        /// <summary>
        /// Counts ShowVideoEvent callbacks from every video together. VideoLoadedEvent fires once
        /// it passes 5, that is on the sixth callback.
        /// </summary>
        private int loadVideoCounter = 0;
        /// <summary>
        /// 完成事件
        /// </summary>
        public event Action CompleteEvent;
        /// <summary>
        /// 设置帧数
        /// </summary>
        public event Action<int, int> SetFrameEvent;
        /// <summary>
        /// 截图事件
        /// </summary>
        public event Action<Image> ShowStitchImgEvent;
        /// <summary>
        /// 单个视频加载事件
        /// </summary>
        public event Action<int, Image, long> SingleVideoLoadedEvent;
        /// <summary>
        /// 视频加载完成事件
        /// </summary>
        public event Action VideoLoadedEvent;
        /// <summary>
        /// 进度说明事件
        /// </summary>
        public event Action<int> ProgressEvent;
        /// <summary>
        /// 暂停拼接
        /// </summary>
        public event Action StopStitchEvent;
        /// <summary>
        /// 错误消息日志事件
        /// </summary>
        public event Action<string> ErrorMessageEvent;
        /// <summary>
        /// Raised by InitVideo when a video still reports zero frames 20 seconds after
        /// initialisation; the argument is the isSync value InitVideo was given.
        /// </summary>
        public event Action<bool> InitVideoInfoTimeOut;
        /// <summary>
        /// 透明部分填充完成事件
        /// </summary>
        public event Action<string> StitchFillCompleteEvent;
        /// <summary>
        /// 初始起始帧数
        /// </summary>
        private int startFrame;
        /// <summary>
        /// 初始截止帧数
        /// </summary>
        private int endFrame;
        /// <summary>
        /// 同步最大帧数
        /// </summary>
        private int maxSyncFrame;
        /// <summary>
        /// 同步最小帧数
        /// </summary>
        private int minSyncFrame;
        /// <summary>
        /// 总帧数
        /// </summary>
        private int totalFrames;

        /// <summary>
        /// 拼接帧数
        /// </summary>
        private int stitchFrame;
        /// <summary>
        /// Number of pano folders CreateFolder adds per split round. Near the end it is cut to the
        /// frames left, and it returns to 100 only on a fresh start.
        /// </summary>
        private int TakeFrameStep = 100;
        /// <summary>
        /// Images per batch folder. With 900 frames MovePano fills Video1, Video2 and Video3 with
        /// 300 images each, and each full batch is handed to CreateVideo for encoding.
        /// </summary>
        private int StitchVideoCount = 300;
        /// <summary>
        /// 输出视频路径
        /// </summary>
        private string outPath;
        /// <summary>
        /// 输出视频真实路径
        /// </summary>
        private string outRealPath;
        /// <summary>
        /// 输出视频分辨率
        /// </summary>
        private int resolution;
        /// <summary>
        /// 拼接方式
        /// </summary>
        private StitchType stitchType;
        /// <summary>
        /// 编码方式
        /// </summary>
        private CodeType codeType;
        /// <summary>
        /// 码率
        /// </summary>
        private int rate;
        /// <summary>
        /// Number of the last pano folder created. It starts at the constructor's frame so that a
        /// continued job numbers new folders after the frames already done.
        /// </summary>
        private int splitFrameCount = 0;
        /// <summary>
        /// 帧率
        /// </summary>
        private int fps=30;

        /// <summary>
        /// 是否H264格式
        /// </summary>
        private string isBack = AppOperatorFace.Instance.GetValue("IsBack");//false:h264格式

        /// <summary>
        /// 是否填充
        /// </summary>
        private bool isFill;

        /// <summary>
        /// 填充图片路径
        /// </summary>
        private string fillOrgImgPath;

        /// <summary>
        /// 填充图片路径
        /// </summary>
        private string fillImgPath;

        /// <summary>
        /// 填充高度
        /// </summary>
        private int fillHeight;

        /// <summary>
        /// 模版列表
        /// </summary>
        private List<TempInfoEntity> tempList;

        /// <summary>
        /// 当前模版
        /// </summary>
        private string currentTemp;

        /// <summary>
        /// Running folder number used by CreateHsFolder, which is separate from splitFrameCount.
        /// </summary>
        private int splitSecond = 0;
        /// <summary>
        /// Divisor in CreateHsFolder's folder count, together with a fixed 30; 9000 frames give
        /// 9000/30/10+1 = 31 folders.
        /// </summary>
        private int TakeSecondstep = 10;
        /// <summary>
        /// frame seeds both stitchFrame and splitFrameCount, so progress and folder numbering
        /// resume from it when CreatePanoramaVideo is called with isContinue. The pool size comes
        /// from the "Thread" setting; Convert.ToInt32 gives 0 for null and throws on text that is
        /// not a number.
        /// </summary>
        public StitchVideoOperation(string iPath, int frame)
        {
            videoList = new List<VideoOperation>();
            infoPath = iPath;
            stitchFrame = frame;
            splitFrameCount = frame;
            // In the StitchType.Hugin path this callback is the only place that moves panos out of
            // LOADING, counts them and starts MovePano.
            stitchOper.StitchFinishEvent += new Action<StitchPano, bool>(stitchOper_StitchFinishEvent);
            int count = Convert.ToInt32(AppOperatorFace.Instance.GetValue("Thread"));
            threadPool = new ConcurrentThread(count);
        }

        /// <summary>
        /// Set by CreatePanoramaVideo. When true, SplitHsVideoFrame runs CopyHsVideoFrame for each
        /// video on its own thread instead of ApartHsVideoFrame inline, and the flag is also passed
        /// to ChangeHsPtStart.
        /// </summary>
        private bool IsCopy = false;

        /// <summary>
        /// 添加视频转换对象
        /// </summary>
        /// <param name="videoEntity">输入视频</param>
        /// <param name="imgFileName">截图文件路径</param>
        /// <param name="videoIndex">视频序号</param>
        public void AddVideo(VideoEntity videoEntity, string imgFileName, int videoIndex)
        {
            // List order sets the video index used by SetCurrentFrame, WavSyn and the split loops.
            // Load and error events of each VideoOperation are forwarded through this class.
            VideoOperation videoOper = new VideoOperation(imgFileName, videoIndex, videoEntity);
            videoOper.ShowVideoEvent += new Action<int, Image, long>(videoOper_ShowVideoEvent);
            videoOper.ErrorMessageEvent += new Action<string>(videoOper_ErrorMessageEvent);
            videoList.Add(videoOper);
        }
        /// <summary>
        /// 视频操作事件
        /// </summary>
        /// <param name="message"></param>
        private void videoOper_ErrorMessageEvent(string message)
        {
            // Forwarded only when a subscriber exists; the message is not logged here.
            if (ErrorMessageEvent != null)
            {
                ErrorMessageEvent(message);
            }
        }


        private void videoOper_ShowVideoEvent(int videoIndex, Image image, long frameCount)
        {
            // Incremented on whatever thread the VideoOperation raises the event from.
            loadVideoCounter++;
            if (SingleVideoLoadedEvent != null)
            {
                SingleVideoLoadedEvent(videoIndex, image, frameCount);
            }

            // The counter is reset only inside the subscriber check, so with no VideoLoadedEvent
            // handler it keeps growing and later callbacks also pass this test.
            if (loadVideoCounter > 5)
            {

                if (VideoLoadedEvent != null)
                {
                    VideoLoadedEvent();
                    loadVideoCounter = 0;
                }
            }
        }
        /// <summary>
        /// 清空视频转换对象
        /// </summary>
        public void ClearVideo()
        {
            // Only empties the list; handlers attached in AddVideo stay on the removed
            // VideoOperation objects.
            if (videoList != null)
            {
                videoList.Clear();
            }
        }

        /// <summary>
        /// 设置拼接类型
        /// </summary>
        /// <param name="sType"></param>
        public void SetStitchType(StitchType sType)
        {
            stitchType = sType;
        }
        /// <summary>
        /// 生成全景视频
        /// </summary>
        /// <param name="outPath">输出视频路径</param>
        /// <param name="resolution">输出视频分辨率</param>
        /// <param name="code">编码方式</param>
        /// <param name="rate">码率</param>
        /// <param name="tList">模版列表</param>
        /// <param name="sFrame">起始帧数</param>
        /// <param name="eFrame">截至帧数</param>
        /// <param name="maxsFrame">同步最大帧数</param>
        /// <param name="minsFrame">同步最小说帧数</param>
        /// <param name="totalFrames">总帧数</param>
        /// <param name="isFill">透明图片是否填充</param>
        /// <param name="proportion">比例</param>
        /// <param name="fillPath">透明区域填充原图路径</param>
        /// <param name="isContinue">是否继续上次转换</param>
        public void CreatePanoramaVideo(string outPath, int resolution, StitchType stitchType, CodeType code, int rate, List<TempInfoEntity> tList, int sFrame, int eFrame, int maxsFrame, int minsFrame, int totalFrames,bool isFill,string fillPath ,decimal proportion,bool isContinue,bool isCopy)
        {
            // Stores every job parameter, resets the shared state, then either resumes or starts
            // over. Lists and static flags are reset before any worker starts, because the HoSai
            // workers poll CommonOperation flags and would otherwise see the previous job's
            // values.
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
            // Integer halving happens before the decimal multiply: resolution 4096 and proportion
            // 0.25 give 2048 × 0.25 = 512; resolution 4097 gives the same 512.
            this.fillHeight = Convert.ToInt32((resolution / 2) * proportion);
            this.IsCopy = isCopy;
            //视频拼接缓存路径
            string backupPath = "PanoramaVideo\\Backup";
            // Working files go to <outPath>\PanoramaVideo\Backup and the HoSai results to
            // <outPath>\PanoramaVideo. CreateDirectory builds both levels and does nothing when
            // they already exist.
            this.outPath = Path.Combine(outPath, backupPath);
            this.outRealPath = Path.Combine(outPath, @"PanoramaVideo");
            Directory.CreateDirectory(this.outPath);
            thread_List.Clear();
            panoList.Clear();
            svList.Clear();
            // A fresh SplitVideoInfo clears the six per-video completion flags that StitchHsVideo
            // waits on.
            CommonOperation.splitVideo = new SplitVideoInfo();
            CommonOperation.isStitch = false;
            CommonOperation.isFill = false;
            // Resume path: stitchFrame and splitFrameCount keep the constructor's frame. Because
            // fillImgPath is set here, worker_DoWork does not rebuild the fill image. Leftovers
            // are deleted on a worker, and its completion handler decides between the full
            // pipeline and only the audio and merge step.
            if (isContinue)
            {
                fillImgPath = Application.StartupPath + "\\Temp\\Fill.png";              
                //删除未完成视频
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(worker_clearFiles_DoWork);
                backgroundWorker.RunWorkerAsync();
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_clearFiles_RunWorkerCompleted);

            }
            else
            {
                // Fresh start: an empty fillImgPath makes worker_DoWork build the fill image when
                // isFill is set, and zeroed counters make folder numbering begin at Stitch000001.
                fillImgPath = "";
                stitchFrame = 0;
                splitFrameCount = 0;
                TakeFrameStep = 100;
                StartWorker();
            }
        }

        /// <summary>
        /// Delegates to CommonOperation with the current video list; note the argument order there
        /// is totalFrames first, then maxsFrame.
        /// </summary>
        public int GetProMaxValue(int maxsFrame,int totalFrames, bool isFill = false)
        {
            return CommonOperation.GetProMaxValue(totalFrames, maxsFrame, videoList, isFill);
        }
        /// <summary>
        /// Cancellation is only a request: each busy stage exits at its next CancellationPending
        /// check, so a call already in progress runs to its end first. Split threads are aborted,
        /// and StopStitchEvent is raised at once, before the workers have actually stopped.
        /// </summary>
        public void StopPanoramaVideo()
        {
            if (worker_SplitVideoFrame != null)
            {
                if (worker_SplitVideoFrame.IsBusy)
                {
                    worker_SplitVideoFrame.CancelAsync();
                }
            }
            if (worker_StitchVideoFrame != null)
            {
                if (worker_StitchVideoFrame.IsBusy)
                {
                    worker_StitchVideoFrame.CancelAsync();
                }
            }
            if (worker_MoveFrame != null)
            {
                if (worker_MoveFrame.IsBusy)
                {
                    worker_MoveFrame.CancelAsync();
                }
            }
            if (worker_CreateVideo != null)
            {
                if (worker_CreateVideo.IsBusy)
                {
                    worker_CreateVideo.CancelAsync();
                }
            }
            if (worker_GetAudio != null)
            {
                if (worker_GetAudio.IsBusy)
                {
                    worker_GetAudio.CancelAsync();
                }
            }
            if (worker_SyntheticVideo != null)
            {
                if (worker_SyntheticVideo.IsBusy)
                {
                    worker_SyntheticVideo.CancelAsync();
                }
            }
            // Same lock object SplitVideoFrame takes when it adds or replaces threads, so the list
            // is not changed while it is walked here.
            lock (thread_List)
            {
                foreach (Thread thread in thread_List)
                {
                    if (thread.IsAlive)
                    {
                        thread.Abort();
                    }
                }
                thread_List.Clear();
            }

            if (StopStitchEvent != null)
            {
                StopStitchEvent();
            }
        }

        /// <summary>
        /// Creates the stage workers for the chosen stitch type. HoSai starts split, stitch, fill
        /// and progress together; each then polls shared flags to wait for the others. Other types
        /// start only split and stitch (plus audio); move, encode and merge are created idle and
        /// started later by StitchVideoFrame, MovePano and CreateVideo.
        /// </summary>
        private void StartWorker()
        {
            //视频切割工作线程
            worker_SplitVideoFrame = new BackgroundWorker();
            worker_SplitVideoFrame.WorkerSupportsCancellation = true;
            worker_SplitVideoFrame.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker_SplitVideoFrame.RunWorkerAsync();
            if (stitchType == StitchType.HoSai)
            {
                //视频拼接转换工作线程
                worker_StitchVideoFrame = new BackgroundWorker();
                worker_StitchVideoFrame.WorkerSupportsCancellation = true;
                worker_StitchVideoFrame.DoWork += new DoWorkEventHandler(worker_StitchHsVideo_DoWork);
                worker_StitchVideoFrame.RunWorkerAsync();
                //透明视频制作工作线程
                worker_CreateVideo = new BackgroundWorker();
                worker_CreateVideo.WorkerSupportsCancellation = true;
                worker_CreateVideo.DoWork += new DoWorkEventHandler(worker_StitchHsFillVideo_DoWork);
                worker_CreateVideo.RunWorkerAsync();
                //拼接进度工作线程
                worker_MoveFrame = new BackgroundWorker();
                worker_MoveFrame.WorkerSupportsCancellation = true;
                worker_MoveFrame.DoWork += new DoWorkEventHandler(worker_StitchHsVideoProgress);
                worker_MoveFrame.RunWorkerAsync();
            }
            else
            {
                //视频拼接转换工作线程
                worker_StitchVideoFrame = new BackgroundWorker();
                worker_StitchVideoFrame.WorkerSupportsCancellation = true;
                worker_StitchVideoFrame.DoWork += new DoWorkEventHandler(worker_StitchVideoFrame_DoWork);
                worker_StitchVideoFrame.RunWorkerAsync();
                //拼接进度工作线程
                worker_MoveFrame = new BackgroundWorker();
                worker_MoveFrame.WorkerSupportsCancellation = true;
                // Left idle here; StitchVideoFrame or stitchOper_StitchFinishEvent starts it
                // whenever images complete and it is not already running.
                worker_MoveFrame.DoWork += new DoWorkEventHandler(worker_MoveFrame_DoWork);
                //视频生成工作线程
                worker_CreateVideo = new BackgroundWorker();
                worker_CreateVideo.WorkerSupportsCancellation = true;
                // Started by MovePano once a batch is marked PANORAMA.
                worker_CreateVideo.DoWork += new DoWorkEventHandler(worker_CreateVideo_DoWork);
                //声音生成工作线程
                worker_GetAudio = new BackgroundWorker();
                worker_GetAudio.WorkerSupportsCancellation = true;
                worker_GetAudio.DoWork += new DoWorkEventHandler(worker_GetAudio_DoWork);
                // A resumed job reuses project.wav already in the backup folder. If the file is
                // missing when merging starts, SyntheticVideo starts this worker itself.
                if (!File.Exists(outPath + @"\project.wav"))
                {
                    worker_GetAudio.RunWorkerAsync();
                }
                //视频音频合成工作线程
                worker_SyntheticVideo = new BackgroundWorker();
                worker_SyntheticVideo.WorkerSupportsCancellation = true;
                // Started by CreateVideo only after the last frame is stitched and no batch is
                // still waiting to be encoded.
                worker_SyntheticVideo.DoWork += new DoWorkEventHandler(worker_SyntheticVideo_DoWork);
            }
        }

        /// <summary>
        /// If every frame was already stitched before the resume (stitchFrame at or above
        /// totalFrames, e.g. 3000 of 3000) and the type is not HoSai, only the audio and merge
        /// workers are rebuilt and the merge runs; SyntheticVideo then starts audio if needed.
        /// Otherwise the whole pipeline starts from StartWorker.
        /// </summary>
        private void worker_clearFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (stitchFrame >= totalFrames&&stitchType!=StitchType.HoSai)
            {
                worker_GetAudio = new BackgroundWorker();
                worker_GetAudio.WorkerSupportsCancellation = true;
                worker_GetAudio.DoWork += new DoWorkEventHandler(worker_GetAudio_DoWork);
                //视频音频合成工作线程
                worker_SyntheticVideo = new BackgroundWorker();
                worker_SyntheticVideo.WorkerSupportsCancellation = true;
                worker_SyntheticVideo.DoWork += new DoWorkEventHandler(worker_SyntheticVideo_DoWork);
                worker_SyntheticVideo.RunWorkerAsync();
            }
            else
            {
                StartWorker();
            }
        }
        /// <summary>
        /// HoSai deletes only the mp4 files in the backup folder. Other types delete every
        /// subfolder there (the StitchNNNNNN and VideoN folders) but keep loose files such as the
        /// encoded video_*.mp4 pieces and project.wav.
        /// </summary>
        private void worker_clearFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            if (stitchType == StitchType.HoSai)
            {
                string[] files = Directory.GetFiles(outPath,"*.mp4");
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
            else
            {
                string[] dirs = Directory.GetDirectories(outPath);
                foreach (string dir in dirs)
                {
                    Directory.Delete(dir, true);
                }
            }
        }
        private void worker_SyntheticVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            SyntheticVideo();
        }

        private void worker_GetAudio_DoWork(object sender, DoWorkEventArgs e)
        {
            GetAudio();
        }

        private void worker_CreateVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateVideo();
        }

        private void worker_MoveFrame_DoWork(object sender, DoWorkEventArgs e)
        {
            MovePano();
        }

        private void worker_StitchVideoFrame_DoWork(object sender, DoWorkEventArgs e)
        {
            StitchVideoFrame();
        }

        private void worker_StitchHsVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            StitchHsVideo();
        }
        private void worker_StitchHsFillVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            StitchHsFillVideo();
        }
        private void worker_StitchHsVideoProgress(object sender, DoWorkEventArgs e)
        {
            StitchHsVideoProgress();
        }

        /// <summary>
        /// Body of the split worker. In the default path StitchVideoFrame runs it again whenever
        /// fewer than 25 panos wait in SPLIT, so each run creates and splits the next TakeFrameStep
        /// folders.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The fill image is built first because encoding and HoSai filling read fillImgPath;
            // when it is already set, as in a resumed job, it is not rebuilt.
            if (isFill && string.IsNullOrEmpty(fillImgPath))
            {
                ConvertFillImg();
            }
            // HoSai writes its xml files into the backup folder before splitting. The default path
            // splits first because CopyTemplate waits on the folders that SplitVideoFrame creates.
            if (stitchType == StitchType.HoSai)
            {
                CopyHsTemplate();
                SplitHsVideoFrame();
            }
            else
            {
                SplitVideoFrame();
                CopyTemplate();
            }
        }


        /// <summary>
        /// 初始化视频基本信息
        /// </summary>
        public void InitVideo(bool isSync)
        {
            // Each video's InitVideoInfo is called first. The loop below then waits until every
            // video reports a nonzero FrameCount, and it syncs audio only if all of them do.
            foreach (var videoOper in videoList)
            {
                videoOper.InitVideoInfo();
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();
            for (int index = 0; index < videoList.Count; index++)
            {
                CommonOperation.panoramaLogger.Debug(index+":21");
               if(videoList[index].videoEntity.FrameCount==0)
               {
                   CommonOperation.panoramaLogger.Debug(index + ":22");
                    // The 20-second budget counts from the moment the waiting loop begins and
                    // covers all videos together, not each one.
                    if (sw.ElapsedMilliseconds > 20000)
                    {
                        CommonOperation.panoramaLogger.Debug(index + ":23");
                        sw.Stop();
                        CommonOperation.panoramaLogger.Debug(index + ":24");
                        if (InitVideoInfoTimeOut != null)
                        {
                            CommonOperation.panoramaLogger.Debug(index + ":25");
                            InitVideoInfoTimeOut(isSync);
                        }
                        return;
                    }
                    // Rechecks the same video straight away with no pause, so the calling thread
                    // stays busy until the count appears or the timeout is reached.
                    index--;
               }

            }
            sw.Stop();
            CommonOperation.panoramaLogger.Debug("333333333333333333333333333");
            // Audio sync runs only after every video has a frame count and only when the caller
            // asked for it.
            if (isSync)
            {
                WavSyn();
            }
        }

        /// <summary>
        /// Each video's start frame is WavSetFrameStart() plus 2, stored as currentFrame and
        /// reported through SetFrameEvent. Convert.ToInt32 rounds half to even: 118.6 becomes 120.6
        /// and then 121, while 118.5 becomes 120.5 and then 120.
        /// </summary>
        public void WavSyn()
        {
            double currentValue = 0;
            double tempValue = 0;
            for (int videoIndex = 0; videoIndex < videoList.Count; videoIndex++)
            {
                 currentValue = videoList[videoIndex].WavSetFrameStart()+2;
                videoList[videoIndex].currentFrame = Convert.ToInt32(currentValue);
                if (SetFrameEvent != null)
                {
                    SetFrameEvent(videoIndex, Convert.ToInt32(currentValue));
                }
                CommonOperation.panoramaLogger.Debug(videoIndex.ToString() +"--tempFirstValue:"+ currentValue.ToString() +",tempValue:"+tempValue.ToString());
            }
        }
        /// <summary>
        /// 显示全部视频
        /// </summary>
        /// <param name="frame"></param>
        public void ShowVideo(int frame, int minSyncFrame, int maxSyncFrame)
        {
            // With frame 0 each video shows its synced currentFrame. Above maxSyncFrame each video
            // shows frame + currentFrame − minSyncFrame, capped at FrameCount: frame 500,
            // currentFrame 120 and minSyncFrame 100 give 520. At or below maxSyncFrame each video
            // stays at currentFrame. SplitVideoFrame uses the same offset rule.
            int currentFrames;
            foreach (var videoOper in videoList)
            {
                if (frame == 0)
                {
                    videoOper.ShowVideo(videoOper.currentFrame);
                }
                else
                {
                    currentFrames = videoOper.currentFrame;

                    if (frame > maxSyncFrame)
                    {
                        currentFrames = frame + videoOper.currentFrame - minSyncFrame;
                        if (currentFrames > videoOper.videoEntity.FrameCount)
                        {
                            currentFrames = Convert.ToInt32(videoOper.videoEntity.FrameCount);
                        }
                    }
                    videoOper.ShowVideo(currentFrames);
                }
            }
        }

        /// <summary>
        /// 显示单个视频截图
        /// </summary>
        /// <param name="videoIndex"></param>
        public void SingleShowVideo(int videoIndex, int frame, int frameIndex)
        {
            // Setting 5 here means the next ShowVideoEvent brings the counter to 6, so
            // VideoLoadedEvent fires after this single preview.
            loadVideoCounter = 5;
            videoList[videoIndex].SingleShowVideo(frame, frameIndex);
        }

        /// <summary>
        /// 设置当前截图帧数
        /// </summary>
        public void SetCurrentFrame(int frame1, int frame2, int frame3, int frame4, int frame5, int frame6)
        {
            // Needs at least six videos in the list; with fewer, the indexer throws
            // ArgumentOutOfRangeException.
            videoList[0].currentFrame = frame1;
            videoList[1].currentFrame = frame2;
            videoList[2].currentFrame = frame3;
            videoList[3].currentFrame = frame4;
            videoList[4].currentFrame = frame5;
            videoList[5].currentFrame = frame6;
        }

        public void ShowStitchImage(string tpath, bool isEncrypt,bool isContinue=false)
        {

            // The stitched preview is built on a background thread. Its result arrives through
            // ShowStitchImgEvent, raised on that thread, and the array order here is the order
            // StitchImage reads.
            Thread stitchThread = new Thread(new ParameterizedThreadStart(StitchImage));
            stitchThread.IsBackground = true;
            object[] parameters = new object[] { tpath, isEncrypt, isContinue };
            stitchThread.Start(parameters);

        }

        public void StitchImage(object obj)
        {
            try
            {
                object[] parameters = obj as object[];
                string tempPath = parameters[0].ToString();
                bool isEncrypt = Convert.ToBoolean(parameters[1]);
                bool isContinue = Convert.ToBoolean(parameters[2]);
                // 6 is passed as a fixed count. An empty returned path leaves image null.
                string imageFile = stitchOper.StitchImage(tempPath, isEncrypt,isContinue, stitchType, 6);
                Image image = null;
                if (!string.IsNullOrEmpty(imageFile))
                {
                    // Loading from a MemoryStream of the file's bytes means the Image does not
                    // keep the file open.
                    image = Image.FromStream(new MemoryStream(File.ReadAllBytes(imageFile)));
                }
                // Subscribers receive null both when no image was produced and when an exception
                // was caught below, so they must handle null.
                if (ShowStitchImgEvent != null)
                {
                    ShowStitchImgEvent(image);
                }
            }
            catch (Exception e)
            {
                CommonOperation.panoramaLogger.Error(e);
                if (ShowStitchImgEvent != null)
                {
                    ShowStitchImgEvent(null);
                }
            }
        }


        /// <summary>
        /// 制作透明图片
        /// </summary>
        private void ConvertFillImg()
        {
            // Retries every second until GetFillImage succeeds and the file is non-empty. It stops
            // early only if the split worker is cancelled, which can leave fillImgPath pointing at
            // a missing or empty file. It runs on the split worker, so worker_SplitVideoFrame
            // always exists here.
            fillImgPath = Application.StartupPath + "\\Temp\\Fill.png";
            while (true)
            {
                if (PremiumOperation.GetFillImage(fillOrgImgPath, fillImgPath, resolution, fillHeight))
                {
                    if (CommonOperation.GetFileLength(fillImgPath) > 0)
                        break;
                }
                if (worker_SplitVideoFrame.CancellationPending)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 填充透明部分
        /// </summary>
        private void worker_StitchFill_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Arguments are read in the order StitchFillPreview packs them: preview path,
                // height ratio, fill source path.
                object[] parameters = (object[])e.Argument;
                string tpath = parameters[0].ToString();
                decimal heigthPro = Convert.ToDecimal(parameters[1]);
                string fillPath = parameters[2].ToString();
                string outPath = Application.StartupPath + "\\Temp\\ProjectFill.jpg";
                string tempPath = Application.StartupPath + "\\Temp\\TempFill.jpg";
                // Height is half the preview width times the ratio: width 2000 and ratio 0.3 give
                // 1000 × 0.3 = 300 pixels.
                int height = Convert.ToInt32(new decimal(CommonOperation.PreviewWidth / 2) * heigthPro);
           
                string filePath = "";
                // The fill is built at preview size into TempFill.jpg, combined with the preview
                // into ProjectFill.jpg, and the temp file is then removed.
                if (PremiumOperation.GetFillImage(fillPath, tempPath, CommonOperation.PreviewWidth, height))
                {
                    if (ImageOperation.ImgCombine(tpath, tempPath, outPath, heigthPro))
                    {
                        File.Delete(tempPath);
                        filePath = outPath;
                    }
                }
                // Receives the ProjectFill.jpg path on success and an empty string if either step
                // failed. An exception is only logged and raises no event.
                if (StitchFillCompleteEvent != null)
                {
                    StitchFillCompleteEvent(filePath);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// 全景图预览
        /// </summary>
        /// <param name="prePath"></param>
        public void StitchFillPreview(string prePath,decimal heigthPro,string fillPath)
        {
            object[] parameters = new object[] { prePath, heigthPro, fillPath };

            // Dispose does not stop a BackgroundWorker whose DoWork is running; a new worker is
            // always created and started for the latest request.
            if (worker_StitchFill != null && worker_StitchFill.IsBusy)
            {
                worker_StitchFill.Dispose();
            }
            worker_StitchFill = new BackgroundWorker();
            worker_StitchFill.DoWork += new DoWorkEventHandler(worker_StitchFill_DoWork);
            worker_StitchFill.RunWorkerAsync(parameters);
        }

        /// <summary>
        /// 截取视频帧
        /// </summary>
        private void SplitVideoFrame()
        {
            try
            {
                // Runs only while folders remain. With 1050 frames the first round creates
                // Stitch000001 to Stitch000100; the last round is cut to 50 folders.
                if (splitFrameCount < totalFrames)
                {
                    CreateFolder();

                    for (int index = 0; index < videoList.Count; index++)
                    {
                        // Cancellation is checked only between videos; threads that have already
                        // started keep running.
                        if (worker_SplitVideoFrame.CancellationPending)
                        {
                            break;
                        }
                        VideoOperation videoOper = videoList[index];
                        int splitStartFrame = videoOper.currentFrame;
                        if (startFrame > maxSyncFrame)
                        {
                            splitStartFrame = startFrame + videoOper.currentFrame - minSyncFrame;
                        }
                        // splitFrameCount was already advanced by CreateFolder, so the value
                        // passed is this round's last folder number, e.g. 100 after the first
                        // round.
                        object[] para = new object[] { splitStartFrame, endFrame, outPath, TakeFrameStep, splitFrameCount };
                        // On later rounds six threads already exist, so slot index is overwritten
                        // with the new thread. The first round appends. Either way the list keeps
                        // one entry per video for StopPanoramaVideo.
                        if (thread_List.Count >= 6)
                        {
                            Thread thread = thread_List[index];
                            thread = new Thread(new ParameterizedThreadStart(videoOper.ApartVideoFrame));
                            thread.IsBackground = true;
                            thread.Start(para);
                            lock (thread_List)
                            {
                                thread_List[index] = thread;
                            }
                        }
                        else
                        {
                            lock (thread_List)
                            {
                                Thread thread = new Thread(new ParameterizedThreadStart(videoOper.ApartVideoFrame));
                                thread.IsBackground = true;
                                thread.Start(para);
                                thread_List.Add(thread);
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

        /// <summary>
        /// 截取视频帧
        /// </summary>
        private void SplitHsVideoFrame()
        {
            try
            {
                // Clears the six completion flags that StitchHsVideo waits on before any video
                // starts splitting.
                CommonOperation.splitVideo = new SplitVideoInfo();
                for (int index = 0; index < videoList.Count; index++)
                {
                    if (worker_SplitVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    VideoOperation videoOper = videoList[index];
                    // Computed here but not passed on: unlike SplitVideoFrame, the call receives
                    // the job's startFrame plus each video's offset (currentFrame − minSyncFrame)
                    // and maxSyncFrame.
                    int splitStartFrame = videoOper.currentFrame;
                    if (startFrame > maxSyncFrame)
                    {
                        splitStartFrame = startFrame + videoOper.currentFrame - minSyncFrame;
                    }

                    /**
                 * int startFrame,      开始帧数
                 * int endFrame,        结束帧数
                 * String outPath,      输出路径
                 * int offsetFrame,     同步帧数偏移量
                 * int maxSyncFrame     最大同步帧数
                 */
                    object[] para = new object[] { startFrame, endFrame, outPath, videoOper.currentFrame - minSyncFrame, maxSyncFrame };
                    // With IsCopy the six copies run in parallel on background threads; otherwise
                    // each video is split in turn on this worker, and StitchHsVideo cannot start
                    // until the last one finishes.
                    if (IsCopy)
                    {
                        Thread thread = new Thread(new ParameterizedThreadStart(videoOper.CopyHsVideoFrame));
                        thread.IsBackground = true;
                        thread.Start(para);
                        thread_List.Add(thread);
                    }
                    else
                    {
                        videoOper.ApartHsVideoFrame(para);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error("拆分视频帧1", ex);
            }
        }

        //创建存放拼接图像的文件夹--定时任务执行
        private void CreateFolder()
        {

            try
            {
                // The panoList lock keeps folder numbers and list contents in step for readers on
                // other workers. Names pad the number to six digits, e.g. Stitch000101. A folder
                // that already exists is skipped and gets no pano object, but splitFrameCount
                // still advances past it.
                lock (panoList.SyncRoot)
                {
                    // Cuts the last step to what remains: totalFrames 1050 and splitFrameCount
                    // 1000 give TakeFrameStep 50. At or past the end it becomes zero or negative
                    // and no folder is made.
                    if (splitFrameCount + TakeFrameStep >= totalFrames)
                    {
                        TakeFrameStep = totalFrames - splitFrameCount;
                    }
                    for (int i = 0; i < TakeFrameStep; i++)
                    {
                        splitFrameCount++;
                        string filename = string.Format("Stitch{0}", splitFrameCount.ToString().PadLeft(6, '0'));
                        //获取存放帧图像的文件夹路径
                        string filepath = Path.Combine(outPath, filename);
                        //文件夹不存在
                        if (!Directory.Exists(filepath))
                        {
                            //创建文件夹
                            Directory.CreateDirectory(filepath);
                            //创建拼接对象
                            StitchPano pano = new StitchPano()
                            {
                                Id = splitFrameCount,
                                FilePath = filepath,
                                State = StitchState.INITIAL
                            };
                            //将拼接对象添加到集合中
                            panoList.Add(pano);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// Makes totalFrames/30/TakeSecondstep+1 folders numbered on from splitSecond and registers
        /// each as an INITIAL pano under the panoList lock; 9000 frames give 31 folders.
        /// </summary>
        private void CreateHsFolder()
        {
            try
            {
                lock (panoList.SyncRoot)
                {
                    for (int i = 0; i < totalFrames / 30 / TakeSecondstep+1; i++)
                    {
                        splitSecond++;
                        string filename = string.Format("Stitch{0}", splitSecond.ToString().PadLeft(6, '0'));
                        //获取存放帧图像的文件夹路径
                        string filepath = Path.Combine(outPath, filename);
                        //文件夹不存在
                        if (!Directory.Exists(filepath))
                        {
                            //创建文件夹
                            Directory.CreateDirectory(filepath);
                            //创建拼接对象
                            StitchPano pano = new StitchPano()
                            {
                                Id = splitSecond,
                                FilePath = filepath,
                                State = StitchState.INITIAL
                            };
                            //将拼接对象添加到集合中
                            panoList.Add(pano);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        /// <summary>
        /// 复制模板到拼接文件夹
        /// </summary>
        private void CopyTemplate()
        {
            try
            {
                List<StitchPano> initialPanos;
                lock (panoList.SyncRoot)
                {
                    // Snapshot taken under the lock. States are then changed on the pano objects
                    // outside it, which the other workers see on their next query.
                    initialPanos = panoList.OfType<StitchPano>().Where(l => l.State == StitchState.INITIAL).ToList();
                }
                for (int i = 0; i < initialPanos.Count; i++)
                {
                    if (worker_SplitVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    StitchPano pano = initialPanos[i];
                    if (pano.State == StitchState.INITIAL)
                    {
                        try
                        {
                            // The loop waits until the pano's folder holds more than five files
                            // before writing its template, so it blocks on the split threads
                            // folder by folder.
                            if (Directory.GetFiles(pano.FilePath).Length > 5)
                            {
                                // Picks the template with the latest Frame not after startFrame +
                                // pano.Id. With templates at 0 and 600 and startFrame 100, pano
                                // 550 looks at 650 and gets the 600 template. If none matches,
                                // currentTemp keeps the path chosen for an earlier pano or in an
                                // earlier run.
                                TempInfoEntity temp = tempList.Where((l) => l.Frame <= startFrame + pano.Id).OrderByDescending((l) => l.Frame).FirstOrDefault();
                                if (temp != null)
                                {
                                    currentTemp = temp.LocalTempPath;
                                }
                                bool changeState = CommonOperation.ChangePtSize(currentTemp, pano.FilePath + @"\PTGuiTemplate.pts", 2000, this.resolution, false, false);
                                if (changeState)
                                {
                                    // SPLIT makes the pano visible to StitchVideoFrame.
                                    pano.State = StitchState.SPLIT;
                                }
                                else
                                {
                                    // i-- retries the same pano after two seconds, so panos become
                                    // SPLIT strictly in folder order. Only cancellation of the
                                    // split worker ends the wait.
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

        /// <summary>
        /// 复制模板到拼接文件夹
        /// </summary>
        private void CopyHsTemplate()
        {
            try
            {
                // Four xml files go into the backup folder. 6pt1 is rewritten by ChangeHsPtStart
                // from each video's sync frames; 6pt4 is copied from Temp, and File.Copy throws if
                // it is missing, skipping the remaining files. 6pt5 is copied unchanged, and 6pt2
                // is resized for resolution and given PanoramaVideo\video.mp4 as its output. A
                // caught error is logged and splitting still goes ahead.
                string sourceFile = Application.StartupPath + @"\Tools\hspt\model\6pt1.xml";
                string destFile = outPath + @"\6pt1.xml";
                CommonOperation.ChangeHsPtStart(sourceFile, destFile, videoList, startFrame, minSyncFrame, maxSyncFrame, true, IsCopy);
                sourceFile = Application.StartupPath + @"\Temp\6pt4.xml";
                destFile = outPath + @"\6pt4.xml";
                File.Copy(sourceFile, destFile, true);

                sourceFile = Application.StartupPath + @"\Tools\hspt\model\6pt5.xml";
                destFile = outPath + @"\6pt5.xml";
                CommonOperation.CopyFile(sourceFile, destFile, true);
                sourceFile = Application.StartupPath + @"\Tools\hspt\model\6pt2.xml";
                destFile = outPath + @"\6pt2.xml";
                string movfilePath = outRealPath + @"\" + "video.mp4";
                CommonOperation.ChangeHsPtSize(sourceFile, destFile, resolution, true, movfilePath);
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }

        }

        /// <summary>
        /// 透明图片
        /// </summary>
        private void StitchHsFillVideo()
        {
            while (true)
            {
                try
                {
                    // With fill off this worker ends at once; StitchHsVideo then produces the
                    // output and StitchHsVideoProgress finishes the job.
                    if (!isFill || worker_CreateVideo.CancellationPending)
                    {
                        break;
                    }
                    if (isFill)
                    {
                        // Waits for StitchHsVideo to set isStitch, then fills the output video
                        // with fillImgPath and sets isFill, which StitchHsVideoProgress waits on
                        // before cleaning up. An exception is logged and the loop goes round again
                        // without the one-second pause.
                        if (CommonOperation.isStitch)
                        {

                            ffmpegOperation.FillVideo(outRealPath, fillImgPath);
                            CommonOperation.isFill = true;
                            break;
                        }
                        
                           
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// 拼接视频帧
        /// </summary>
        private void StitchHsVideo()
        {
            while (true)
            {
                try
                {
                    if (worker_StitchVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    // All six per-video completion flags must be set, however the frames were
                    // produced (copy threads or inline split). The whole set is then stitched in
                    // one call.
                    if (CommonOperation.splitVideo.isVideoComplete1 && CommonOperation.splitVideo.isVideoComplete2 && CommonOperation.splitVideo.isVideoComplete3 && CommonOperation.splitVideo.isVideoComplete4 && CommonOperation.splitVideo.isVideoComplete5 && CommonOperation.splitVideo.isVideoComplete6)
                    {
                        stitchOper.StitchHsVideo(outPath, 6);
                        // With fill off the conversion runs here at once; with fill on,
                        // StitchHsFillVideo does the final step after isStitch is set.
                        if (!isFill)
                        {
                            ffmpegOperation.ChangeVideo(outRealPath);
                        }
                        CommonOperation.isStitch = true;
                        break;
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }
        }
        /// <summary>
        /// Reports progress continuously with no pause between passes. The reported value is the
        /// size measured by GetCopyVideoLength, plus the FillVideo.mp4 size when fill is on. It
        /// ends once stitching, and filling if enabled, are done, or when either worker is
        /// cancelled.
        /// </summary>
        private void StitchHsVideoProgress()
        {
            while (true)
            {
                try
                {
                    if (worker_StitchVideoFrame.CancellationPending || worker_CreateVideo.CancellationPending)
                    {
                        break;
                    }
                    if (ProgressEvent != null && !worker_StitchVideoFrame.CancellationPending)
                    {
                        int length;
                        // Fill finished: reports -999, removes the backup folder and the unfilled
                        // video.mp4. A failed delete is retried once after ten seconds; if that
                        // also throws, the exception is logged and the loop comes back to this
                        // branch.
                        if (isFill && CommonOperation.isStitch && CommonOperation.isFill)
                        {
                            length = -999;
                            ProgressEvent(length);
                            Directory.Delete(outPath, true);
                            Thread.Sleep(500);
                            try
                            {
                                File.Delete(outRealPath + "\\video.mp4");
                            }
                            catch
                            {
                                Thread.Sleep(10000);
                                File.Delete(outRealPath + "\\video.mp4");
                            }
                            break;
                        }
                        // No fill: reports -999, removes the backup folder, and copies
                        // TempVideo.mp4 to video.mp4 before deleting the temporary file, with the
                        // same single ten-second retry on delete.
                        if (!isFill && CommonOperation.isStitch)
                        {
                            length = -999;
                            ProgressEvent(length);
                            Directory.Delete(outPath, true);
                            File.Copy(outRealPath + "\\TempVideo.mp4", outRealPath + "\\video.mp4", true);
                            try
                            {
                                File.Delete(outRealPath + "\\TempVideo.mp4");
                            }
                            catch
                            {
                                Thread.Sleep(10000);
                                File.Delete(outRealPath + "\\TempVideo.mp4");
                            }
                            break;
                        }
                        if (isFill)
                        {
                            length = CommonOperation.GetCopyVideoLength(outPath, outRealPath + "\\video.mp4") + CommonOperation.GetCopySingleVideoLength(outRealPath + "\\FillVideo.mp4");
                        }
                        else
                        {
                            length = CommonOperation.GetCopyVideoLength(outPath, outRealPath + "\\video.mp4");
                        }
                        ProgressEvent(length);
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
            }

        }

        /// <summary>
        /// 拼接视频帧
        /// </summary>
        private void StitchVideoFrame()
        {
            // Main stitch loop for the default path. Each pass takes a snapshot of SPLIT panos and
            // hands them to one of two back ends. The loop ends when stitchFrame reaches
            // totalFrames or the worker is cancelled.
            List<StitchPano> copyPanoList;
            while (true)
            {
                try
                {
                    if (worker_StitchVideoFrame.CancellationPending)
                    {
                        break;
                    }
                    lock (panoList.SyncRoot)
                    {
                        copyPanoList = panoList.OfType<StitchPano>().Where(l => l.State == StitchState.SPLIT).ToList();
                    }
                    // StitchType.Hugin queues each pano on the thread pool while the pool accepts
                    // it and marks it LOADING. Results arrive later through
                    // stitchOper_StitchFinishEvent, which sets the final state and counts the
                    // frame; this branch itself never counts.
                    if (stitchType == StitchType.Hugin)
                    {
                        if (threadPool.GetAliveCount() > 0)
                        {
                            for (int index = 0; index < copyPanoList.Count; index++)
                            {
                                StitchPano pano = copyPanoList[index];
                                if (threadPool.AddThread(stitchOper.PTStitchSimpleImage, pano))
                                {
                                    pano.State = StitchState.LOADING;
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
                        string param = "";
                        int stitchCount = 0;
                        for (int i = 0; i < copyPanoList.Count; i++)
                        {
                            StitchPano pano = copyPanoList[i];
                            // Batches at most 12 panos: with 30 SPLIT panos, the first 12 are
                            // quoted into one argument string and marked LOADING, and the rest
                            // wait for the next pass.
                            if (stitchCount < 12)
                            {
                                param += string.Format("\"{0}\\PTGuiTemplate.pts\" ", pano.FilePath);
                                stitchCount++;
                                pano.State = StitchState.LOADING;
                            }
                            else
                            {
                                stitchCount = 0;
                                break;
                            }
                        }
                        if (param != "")
                        {
                            // One external call stitches the whole batch. Cancellation during it
                            // skips the bookkeeping below, so those panos stay LOADING.
                            string upFilePath = stitchOper.PtguiStitchSimpleImage(param, this.resolution);
                            if (worker_StitchVideoFrame.CancellationPending)
                            {
                                break;
                            }
                            List<StitchPano> finishPano;
                            lock (panoList.SyncRoot)
                            {
                                finishPano = panoList.OfType<StitchPano>().Where(l => l.State == StitchState.LOADING).ToList();
                            }
                            // An empty result marks every LOADING pano COMPLETE. Otherwise a pano
                            // whose folder path appears in the returned text goes back to SPLIT
                            // for another try, and the rest count as COMPLETE. stitchFrame grows
                            // by one for each COMPLETE pano.
                            if (string.IsNullOrEmpty(upFilePath))
                            {
                                foreach (StitchPano pano in finishPano)
                                {
                                    pano.State = StitchState.COMPLETE;
                                    stitchFrame++;
                                }
                            }
                            else
                            {
                                foreach (StitchPano pano in finishPano)
                                {
                                    if (!upFilePath.Contains(pano.FilePath))
                                    {
                                        pano.State = StitchState.COMPLETE;
                                        stitchFrame++;
                                    }
                                    else
                                    {
                                        pano.State = StitchState.SPLIT;
                                    }
                                }
                            }
                            // Starts MovePano only if it is idle; panos completed while it runs
                            // are picked up on its next run.
                            if (!worker_MoveFrame.IsBusy)
                            {
                                worker_MoveFrame.RunWorkerAsync();
                            }
                            if (ProgressEvent != null)
                            {
                                if (!worker_StitchVideoFrame.CancellationPending)
                                    ProgressEvent(stitchFrame);
                            }
                        }
                    }
                    if (stitchFrame >= totalFrames)
                    {
                        break;
                    }
                    lock (panoList.SyncRoot)
                    {
                        // Fewer than 25 panos waiting in SPLIT starts another split round when the
                        // split worker is idle, keeping a buffer of prepared folders ahead of
                        // stitching.
                        if (panoList.OfType<StitchPano>().Where(l => l.State == StitchState.SPLIT).Count() < 25)
                        {
                            if (!worker_SplitVideoFrame.IsBusy)
                            {
                                worker_SplitVideoFrame.RunWorkerAsync();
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
            try
            {
                StitchVideo video;
                lock (svList.SyncRoot)
                {
                    // Finds the first batch with room, or opens a new VideoN folder numbered
                    // svList.Count + 1. After Video1 holds 300 images, the next call creates
                    // Video2.
                    video = svList.OfType<StitchVideo>().Where(l => l.Count < StitchVideoCount).FirstOrDefault();

                    if (svList.Count == 0 || video == null)
                    {
                        int videoIndex = svList.Count + 1;
                        string folder = string.Format("{0}\\Video{1}", outPath, videoIndex);
                        Directory.CreateDirectory(folder);
                        video = new StitchVideo()
                        {
                            Id = videoIndex,
                            State = SVState.INITIAL,
                            Count = 0,
                            FilePath = folder
                        };
                        svList.Add(video);
                    }
                }
                List<StitchPano> completePanos;
                lock (panoList.SyncRoot)
                {
                    // TakeWhile stops at the first pano that is not COMPLETE. panoList is filled
                    // in folder order, so images enter batches in frame order even when later
                    // frames finish first.
                    completePanos = panoList.OfType<StitchPano>().TakeWhile(l => l.State == StitchState.COMPLETE).ToList();
                }
                foreach (StitchPano pano in completePanos)
                {
                    try
                    {
                        string filePath = string.Format("{0}\\PTGuiTemplate.jpg", pano.FilePath);
                        // Images are renamed to four-digit sequence numbers, e.g. 0001.jpg, inside
                        // the batch folder for encoding. A failure is logged at Debug and the pano
                        // stays in the list for the next run.
                        string destFilename = string.Format("{0}\\{1}.jpg", video.FilePath, (video.Count + 1).ToString().PadLeft(4, '0'));
                        File.Move(filePath, destFilename);
                        video.Count++;
                        Directory.Delete(pano.FilePath, true);
                        lock (panoList.SyncRoot)
                        {
                            panoList.Remove(pano);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonOperation.panoramaLogger.Debug(ex);
                    }
                }
                // A full batch, or the last frame stitched, marks the batch PANORAMA and starts
                // encoding if that worker is idle. A final short batch also closes this way.
                if (video.Count >= StitchVideoCount || stitchFrame >= totalFrames)
                {
                    video.State = SVState.PANORAMA;
                    if (!worker_CreateVideo.IsBusy)
                    {
                        worker_CreateVideo.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }

        private void CreateVideo()
        {
            try
            {
                List<StitchVideo> pendingVideos;
                lock (svList.SyncRoot)
                {
                    // Snapshot of batches waiting for encoding. Batches marked later are handled
                    // by the recursive call below or by a later start from MovePano.
                    pendingVideos = svList.OfType<StitchVideo>().Where(l => l.State == SVState.PANORAMA).ToList();
                }
                for (int index = 0; index < pendingVideos.Count; index++)
                {
                    if (worker_CreateVideo.CancellationPending)
                    {
                        return;
                    }
                    StitchVideo video = pendingVideos[index];
                    // Encodes the batch images with the job's resolution, fps, codec, rate and
                    // fill image. On success the batch's video.mp4 is copied out under a
                    // millisecond timestamp name, so pieces sort in creation order, and the batch
                    // folder is deleted.
                    if (ffmpegOperation.StitchVideo(video.FilePath, this.resolution, this.fps, this.codeType, this.rate.ToString(), fillImgPath, isFill))
                    {
                        video.State = SVState.COMPLETE;
                        string sourceFile = string.Format("{0}\\video.mp4", video.FilePath);
                        string destFile = string.Format(@"{0}\video_{1}.mp4", outPath, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                        try
                        {
                            File.Copy(sourceFile, destFile, true);
                            Thread.Sleep(100);
                            Directory.Delete(video.FilePath, true);
                        }
                        catch (Exception ex)
                        {
                            CommonOperation.panoramaLogger.Debug(ex);
                        }
                    }
                    else
                    {
                        // A failed encode repeats the same batch until it succeeds or the worker
                        // is cancelled.
                        index--;
                    }
                }
                // The pieces made so far are joined after every pass, not only at the end.
                ffmpegOperation.JoinVideo(outPath);
                // After the last frame, batches that became PANORAMA during this pass are encoded
                // by a recursive call; when none remain, the audio and video merge worker starts.
                if (stitchFrame >= totalFrames)
                {
                    int countCopy = 0;
                    lock (svList.SyncRoot)
                    {
                        countCopy = svList.OfType<StitchVideo>().Where(l => l.State == SVState.PANORAMA).Count();
                    }
                    if (countCopy > 0)
                    {
                        CreateVideo();
                    }
                    else
                    {
                        worker_SyntheticVideo.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }
        /// <summary>
        /// 获取视频声音
        /// </summary>
        private void GetAudio()
        {
            try
            {
                // Audio starts at maxSyncFrame, or at startFrame when the job starts later, the
                // same threshold the split offset uses. The first video alone supplies the audio,
                // and the worker is passed along to GetVideoWav.
                int startSecond = maxSyncFrame;
                if (startFrame > maxSyncFrame)
                {
                    startSecond = startFrame;
                }
                videoList[0].GetVideoWav(outPath, startSecond, endFrame, worker_GetAudio);
                // The pieces are joined into project.wav only when the extraction was not
                // cancelled.
                if (!worker_GetAudio.CancellationPending)
                {
                    ffmpegOperation.JoinAudioWav(outPath);
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
            }
        }
        /// <summary>
        /// 合成视频
        /// </summary>
        private void SyntheticVideo()
        {
            // Joins the encoded pieces, then polls every ten seconds. The merge runs only when the
            // audio worker is idle and project.wav exists; if the worker is idle and the file is
            // missing, audio extraction is started again. A failed merge is retried on the next
            // pass.
            try
            {
                ffmpegOperation.JoinVideo(outPath);
                while (true)
                {
                    if (!worker_GetAudio.IsBusy)
                    {
                        if (File.Exists(outPath + @"\project.wav"))
                        {
                            if (ffmpegOperation.SyntheticAudioAndVideo(outPath))
                            {
                                try
                                {
                                    // The backup folder is deleted only after a successful merge.
                                    // A delete error is logged and completion is still raised.
                                    Directory.Delete(outPath, true);
                                }
                                catch (Exception ex)
                                {
                                    CommonOperation.panoramaLogger.Error(ex);
                                }
                                CompleteEvent();
                                break;
                            }
                        }
                        else
                        {
                            worker_GetAudio.RunWorkerAsync();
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
        /// Result callback from StitchOperation for the StitchType.Hugin path. Success marks the
        /// pano COMPLETE and counts it. Failure returns it to SPLIT, so StitchVideoFrame queues it
        /// again on a later pass.
        /// </summary>
        private void stitchOper_StitchFinishEvent(StitchPano pano, bool isComplete)
        {
            if (isComplete)
            {
                pano.State = StitchState.COMPLETE;
                // Interlocked keeps the count exact when several pool threads report at the same
                // time.
                Interlocked.Increment(ref this.stitchFrame);
                // The lock keeps two callbacks from both seeing the worker idle; RunWorkerAsync on
                // a busy BackgroundWorker throws InvalidOperationException.
                lock (this.worker_MoveFrame)
                {
                    if (!this.worker_MoveFrame.IsBusy)
                    {
                        this.worker_MoveFrame.RunWorkerAsync();
                    }
                }
                // Progress is reported only while the stitch worker runs and has not been asked to
                // cancel, so a stopped job sends no further updates.
                if (this.ProgressEvent != null && this.worker_StitchVideoFrame.IsBusy && !this.worker_StitchVideoFrame.CancellationPending)
                {
                    this.ProgressEvent(this.stitchFrame);
                }
            }
            else
            {
                pano.State = StitchState.SPLIT;
            }
        }
    }
}
