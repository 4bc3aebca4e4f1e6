/*
 * PictureBox that zooms its image and can draw a loading icon centred on top of it. Setting Image,
 * or a non-empty ImagePath (which goes through Image), hides the icon. Each change to LoadingIco
 * repaints, so the overlay appears or disappears at once. ImageDispose detaches the current bitmap
 * and then releases it.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syrorix.Video
{
    /// <summary>
    /// 效果图控件：显示图片，拼合期间显示加载图标
    /// </summary>
    public class PictureControl : PictureBox
    {
        #region 字段

        private string imagePath;
        private bool loadingIco;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public PictureControl()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        #region 属性

        /// <summary>
        /// 显示的图片，设置后加载图标消失
        /// </summary>
        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                // Because this goes through the LoadingIco setter it also invalidates, so showing
                // a finished picture and removing the overlay take a single assignment.
                LoadingIco = false;
            }
        }

        /// <summary>
        /// 图片路径，设置后读取该文件显示（不占用文件）
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                // A null or empty path is still stored but leaves the current image and the icon
                // as they are.
                if (!string.IsNullOrEmpty(value))
                {
                    //GDI+需要图片的流在图片使用期间一直打开
                    Image = new Bitmap(new MemoryStream(File.ReadAllBytes(value)));
                }
            }
        }

        /// <summary>
        /// 是否显示加载图标
        /// </summary>
        public bool LoadingIco
        {
            get { return loadingIco; }
            set
            {
                loadingIco = value;
                Invalidate();
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 释放当前图片
        /// </summary>
        public void ImageDispose()
        {
            Image image = base.Image;
            // The old image is taken first and only disposed after it is no longer displayed.
            Image = null;
            if (image != null)
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// 绘制图片，加载中时在中间绘制加载图标
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (loadingIco)
            {
                Image ico = Properties.Resources.load;
                // Centring example: on a 200x100 control a 32x32 icon is drawn at (84, 34), since
                // (200-32)/2 = 84 and (100-32)/2 = 34.
                pe.Graphics.DrawImage(ico, (Width - ico.Width) / 2, (Height - ico.Height) / 2, ico.Width, ico.Height);
            }
        }

        #endregion
    }
}
