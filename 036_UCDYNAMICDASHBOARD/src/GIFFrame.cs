using System.Windows;
using System.Windows.Controls;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>    Extract the features of GIF animation. ///</summary>
    public class GIFFrame : Image
    {
        /// <summary>    Location of GIF images in ///</summary>
        public int Left;
        /// <summary>    Location of GIF images in ///</summary>
        public int Top;
        /// <summary>   The palette processing method after the current frame is displayed, which can directly affect the next frame animation effect ///</summary>
        public int DisposalMethod;
        /// <summary> Duration (MS) of current frame ///</summary>
        public int DelayTime;
    }
}
