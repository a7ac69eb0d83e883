/*
 * Holds the per-instance state of a WPF user control declared as a partial class: indexes, a
 * current LCD page, fixed byte buffers, a point with two movement bytes, a thread with its start
 * delegate, and boolean flags.
 */
using System.Drawing;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        private UC_Panel_UploadDelete Panel_UploadDelete;

        private int CurrentGifIndex = 0; // 當前播放的索引
        private int CurrentBannerIndex = 0;
        private LCDPage CurrentLCDPage = LCDPage.GifImg;

        /// <summary>
        /// Fixed at 5200 bytes when the control is created, and writing past that length throws at
        /// runtime.
        /// </summary>
        private byte[] JSON_Bytes = new byte[5200];
        private byte[] ByteBuffer = new byte[1];

        private System.Windows.Point CurPoint;
        private byte MoveT;
        private byte MoveD;

        private int CurFanIndex;
        private int FanModeIndex;
        private int ClickIndex;
        private int CurTemp;
        private bool GetBool;

        private ThreadStart ThreadStart_MonitorShow;
        /// <summary>
        /// Public, unlike its private ThreadStart delegate, so code outside the control can reach
        /// the thread.
        /// </summary>
        public Thread Thread_MonitorShow;

        /// <summary>
        /// Starts true, while every other flag below starts false.
        /// </summary>
        private bool bInitial = true;
        private bool bK240 = false;
        private bool bGifEvent = false;
        private bool bBannerEvent = false;
        private bool bClockEvent = false;
    }
}
