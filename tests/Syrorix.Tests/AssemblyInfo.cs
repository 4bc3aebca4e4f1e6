using Xunit;

// 程序的窗体会结束同名的工具进程（ffmpeg 等），工具共用程序目录下的 Temp：测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
