namespace Syrorix.Video.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 强类型资源类，图片取自 Resources.resx
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// 此类使用的缓存 ResourceManager 实例
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Syrorix.Video.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 重写当前线程的 CurrentUICulture 属性
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// 加载图标
        /// </summary>
        internal static Bitmap load
        {
            get { return (Bitmap)ResourceManager.GetObject("load", Culture); }
        }

        /// <summary>
        /// 选择补地图片
        /// </summary>
        internal static Bitmap selectFillImg
        {
            get { return (Bitmap)ResourceManager.GetObject("selectFillImg", Culture); }
        }

        /// <summary>
        /// 小加载图标
        /// </summary>
        internal static Bitmap smallLoad
        {
            get { return (Bitmap)ResourceManager.GetObject("smallLoad", Culture); }
        }

        /// <summary>
        /// 刻度尺
        /// </summary>
        internal static Bitmap 尺2
        {
            get { return (Bitmap)ResourceManager.GetObject("尺2", Culture); }
        }
    }
}
