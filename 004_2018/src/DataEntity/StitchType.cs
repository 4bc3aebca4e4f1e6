namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 拼接方式（界面三种模式：PTGUI、自身、高速拼接；各处的不同写法为同值别名）
    /// </summary>
    public enum StitchType
    {
        #region PTGUI

        /// <summary>PTGui批量拼接</summary>
        PTGui = 0,
        /// <summary>PTGui批量拼接（别名）</summary>
        PTGUI = PTGui,

        #endregion

        #region 自身

        /// <summary>自身拼接（s.exe / s_cuda.exe 逐帧拼接）</summary>
        Self = 1,
        /// <summary>自身拼接（别名）</summary>
        CUDA = Self,
        /// <summary>自身拼接（别名）</summary>
        KOLOR = Self,
        /// <summary>自身拼接（别名）</summary>
        Hugin = Self,
        /// <summary>自身拼接（别名）</summary>
        Normal = Self,

        #endregion

        #region 高速拼接

        /// <summary>高速拼接（hsprpt.exe / hspt.exe）</summary>
        FastPanorama = 2,
        /// <summary>高速拼接（别名）</summary>
        PANO2VR = FastPanorama,
        /// <summary>高速拼接（别名）</summary>
        HUASHANG = FastPanorama,
        /// <summary>高速拼接（别名）</summary>
        HoSai = FastPanorama,
        /// <summary>高速拼接（别名）</summary>
        HighSpeed = FastPanorama

        #endregion
    }
}
