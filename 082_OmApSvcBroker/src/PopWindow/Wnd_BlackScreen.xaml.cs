/*
 * Covers the screen whose device name contains \DISPLAY1, or else the primary screen, with this
 * window. Size and position are recomputed at construction and on every display settings change.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace OmApSvcBroker.PopWindow
{
    /// <summary>
    /// Wnd_BlackScreen.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_BlackScreen : Window
    {
        public Wnd_BlackScreen()
        {
            InitializeComponent();
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            SizeChange();
        }

        #region 顯示設定變更

        /// <summary>
        /// 視窗大小改變
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        /// <summary>
        /// 調整視窗
        /// </summary>
        private void SizeChange()
        {
            var dpiXScalingfactor = 0f;

            // A Graphics for the zero handle reports the system DPI, and dividing by 96 gives the
            // scale: 144 DPI gives 1.5.
            using (Graphics grfx = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiXScalingfactor = (grfx.DpiX / 96);
            }

            try
            {
                // 查找螢幕名稱包含 "\DISPLAY1" 的螢幕
                var targetScreen = Screen.AllScreens.FirstOrDefault(screen => screen.DeviceName.Contains(@"\DISPLAY1"));

                // Contains also matches names like \DISPLAY10, and FirstOrDefault keeps the first
                // match in AllScreens order.
                if (targetScreen != null)
                {
                    // Only the size is divided by the factor: 3840×2160 pixels at 1.5 become
                    // 2560×1440 units, while Left and Top take the pixel offsets unchanged.
                    Width = (targetScreen.Bounds.Width / dpiXScalingfactor);
                    Height = (targetScreen.Bounds.Height / dpiXScalingfactor);
                    Left = targetScreen.Bounds.Left;
                    Top = targetScreen.Bounds.Top;
                }
                else
                {
                    UsePrimaryMonitorSize();
                }
            }
            catch
            {
                // Any exception in the lookup or the assignments falls back to the primary screen.
                UsePrimaryMonitorSize();
            }
        }

        /// <summary>
        /// 使用主螢幕尺寸來設定視窗位置和大小
        /// </summary>
        private void UsePrimaryMonitorSize()
        {
            Screen primaryScreen = Screen.PrimaryScreen;

            Width = primaryScreen.Bounds.Width;
            Height = primaryScreen.Bounds.Height;
            Left = primaryScreen.Bounds.Left;
            Top = primaryScreen.Bounds.Top;
        }
        #endregion
    }
}
