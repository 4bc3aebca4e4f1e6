using System.IO;

namespace ValnoLio.Frameworks.IO.FileSystem
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public static class FileOperator
    {
        /// <summary>
        /// 删除指定文件
        /// </summary>
        /// <param name="paramPath">文件路径</param>
        public static void DeleteFile(string paramPath)
        {
            // A missing file is silently ignored.
            if (File.Exists(paramPath))
                File.Delete(paramPath);
        }
    }
}
