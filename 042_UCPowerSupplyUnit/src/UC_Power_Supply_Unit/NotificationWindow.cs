using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.CodeDom.Compiler;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// NotificationWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NotificationWindow : Window
    {
        /// <summary>
        /// Read only once, in the Loaded handler, so it must be set before the window is shown;
        /// later changes do not reach ixleRex.
        /// </summary>
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        /// <summary>
        /// Read when Loaded starts the timer, so it must be set before Show. The pop-up stays this
        /// many seconds after loading, then fades out over another half second.
        /// </summary>
        public int DurationSeconds { get; set; } = 5; // 預設彈出時間，可以發貨時調整
        private DispatcherTimer timer;

        public NotificationWindow()
        {
            InitializeComponent();
            Loaded += NotificationWindow_Loaded; // 意味著當視窗第一次加載完成後，會執行NotificationWindow_Loaded**方法**
        }

        private void NotificationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ixleRex.Text = TitleText;
            tbMessage.Text = MessageText;
            // 設置視窗顯示在桌面右下角
            var desktopWorkingArea = SystemParameters.WorkArea;
            // Width and Height come from the XAML (320 by 120), so with a work area ending at 1920
            // by 1040 the window sits at Left 1590, Top 910.
            Left = desktopWorkingArea.Right - Width - 10; // 距離右側 10px
            Top = desktopWorkingArea.Bottom - Height - 10; // 距離底部 10px

            // 創建淡入動畫（透明度從0到1，持續500毫秒）
            DoubleAnimation fadeIn = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(500));
            // 開始執行淡入動畫
            this.BeginAnimation(Window.OpacityProperty, fadeIn);

            // 設置自動關閉的計時器
            timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(DurationSeconds)
            };
            // Stopping first keeps the tick from firing again while the half-second fade-out is
            // still running.
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                // 啟動自動關閉流程
                CloseNotification();
            };
            timer.Start();
        }
        /* 注意事項
         * 動畫完成合適執行: fadeOut.Completed += (s, e) => Close();，確保在動畫結束時自動關閉視窗。
         * Window.OpacityProperty 是 WPF 中的一個屬性，用來控制窗口的透明度。
         * 當您使用 BeginAnimation 配合動畫（如 DoubleAnimation）時，
         * 可以實現淡入淡出的效果。
         */
        private void CloseNotification()
        {
            // 創建淡出動畫（透明度從1到0，持續500毫秒）
            DoubleAnimation fadeOut = new DoubleAnimation(1, 0, TimeSpan.FromMilliseconds(500));
            // 淡出動畫結束後關閉視窗
            fadeOut.Completed += (s, e) => Close();
            // 開始執行淡出動畫
            this.BeginAnimation(Window.OpacityProperty, fadeOut);
        }

        /// <summary>
        /// The timer is created in Loaded, so this handler relies on the window having loaded
        /// before the button can be clicked.
        /// </summary>
        private void Btn_CloseNotification_Click(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            // 啟動自動關閉流程
            CloseNotification();
        }
    }
}
