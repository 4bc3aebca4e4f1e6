// 代替 Emgu CV 3 的 Emgu.CV.Mat：只保存一帧图像。
using System;
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// 一帧图像
    /// </summary>
    public class Mat : IDisposable
    {
        #region 属性

        /// <summary>
        /// 帧图像
        /// </summary>
        public Bitmap Bitmap { get; private set; }

        #endregion

        internal Mat(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// 释放图像
        /// </summary>
        public void Dispose()
        {
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }
    }
}
